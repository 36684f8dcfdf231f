namespace MDSQCT.Modules
{
    /// <summary>
    /// Shared constants; ImportData.cs imports it statically.
    /// </summary>
    public static class Constants
    {
    }
}
