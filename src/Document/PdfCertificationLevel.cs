namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// The changes a certifying signature allows after it; written as the DocMDP /P value, so the
    /// values are those of the PDF specification.
    /// </summary>
    public enum PdfCertificationLevel
    {
        NotCertified = 0,
        NoChanges = 1,
        FormFilling = 2,
        FormFillingAndAnnotations = 3,
    }
}
