/*
 * How a DataNode is drawn: its main style.
 */
public class NodeBehaviour
{
    public Style MainStyle = new Style();
}
