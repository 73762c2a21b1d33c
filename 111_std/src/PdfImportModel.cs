/// <summary>
/// Wraps three native pointers that are stored as given, namely settings, PDF document and document
/// units, behind the import-model interface. Only Filename reads through them: it builds a new
/// managed string from the characters at the settings' filename data and keeps this object alive
/// until that read is done.
/// </summary>
internal unsafe class PdfImportModel : UIFramework.PdfImport.IImportModel
{
	public PdfImportModel(
		PdfImportSettings* settings,
		PdfDocument* pdfDocument,
		AUnits* docUnits)
	{
		m_settings = settings;
		m_pdfDocument = pdfDocument;
		m_docUnits = docUnits;
	}

	public virtual string Filename
	{
		get
		{
			var retVal = new string(m_settings->Filename.data());

			System.GC.KeepAlive(this);
			return retVal;
		}
	}

	private PdfImportSettings* m_settings;
	private PdfDocument* m_pdfDocument;
	private AUnits* m_docUnits;
}
