namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Version of the system message set a caller asks a message code for
    /// </summary>
    public enum SystemMessageVersionCode
    {
        Standard = 100,
    }
}
