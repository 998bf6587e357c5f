namespace SevenZip
{
    /// <summary>
    /// Names a coder property in ISetCoderProperties.SetCoderProperties.
    /// </summary>
    public enum CoderPropID
    {
    }
}
