/*
 * The modes given to IModule.SetMode.
 */
public static class ModuleModes
{
    public const int active = 0;
    public const int inactive = 1;
}
