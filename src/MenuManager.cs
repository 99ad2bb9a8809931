/*
 * The menu: keeps the url of the page the user has open.
 */
public class MenuManager
{
    public string CurrentUrl { get; set; }
}
