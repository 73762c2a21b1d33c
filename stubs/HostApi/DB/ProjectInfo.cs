// Stand-in for the CAD host's data-model API: ProjectInfo, the document's one project-information element.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Each property reads and writes a parameter looked up by its English name, giving empty text
    /// when it is missing and adding one on set; in Revit these are built-in parameters of the
    /// element, which are never added.
    /// </summary>
    public class ProjectInfo : Element
    {
        /// <summary>The text of the named project parameter (empty when the model has none); setting it adds the parameter if needed.</summary>
        private string GetText(string name) => LookupParameter(name)?.AsString() ?? "";

        private void SetText(string name, string value)
        {
            Parameter parameter = LookupParameter(name);
            if (parameter == null)
                AddParameter(new Parameter(name, value ?? ""));
            else
                parameter.Set(value ?? "");
        }

        public string Number
        {
            get => GetText("Project Number");
            set => SetText("Project Number", value);
        }

        public string ClientName
        {
            get => GetText("Client Name");
            set => SetText("Client Name", value);
        }

        public string Address
        {
            get => GetText("Project Address");
            set => SetText("Project Address", value);
        }

        public string Status
        {
            get => GetText("Project Status");
            set => SetText("Project Status", value);
        }

        public string IssueDate
        {
            get => GetText("Project Issue Date");
            set => SetText("Project Issue Date", value);
        }

        public string Author
        {
            get => GetText("Author");
            set => SetText("Author", value);
        }

        public string OrganizationName
        {
            get => GetText("Organization Name");
            set => SetText("Organization Name", value);
        }

        public string OrganizationDescription
        {
            get => GetText("Organization Description");
            set => SetText("Organization Description", value);
        }

        public string BuildingName
        {
            get => GetText("Building Name");
            set => SetText("Building Name", value);
        }
    }
}
