namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// Raised when an encrypted PDF is opened without an owner password. The handler puts the
    /// password into the event arguments and returns true; false means no password is given.
    /// </summary>
    public delegate bool NeedPasswordDelegate(object sender, NeedPasswordEventArgs e);
}
