namespace Shell.NET.Banner
{
    ///<summary>
    ///
    ///Required References:
    /// 
    /// LR
    /// System.Drawing
    /// 
    /// </summary>
    class NamespaceDoc
    {
    }
}
