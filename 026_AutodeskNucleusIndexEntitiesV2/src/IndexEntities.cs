namespace Autodesk.Nucleus.Index.Entities.V2
{
    // Entities that the service definitions and the V2 client name but whose members nothing here
    // reads: each stays an empty JSON object until a caller needs its fields.

    public class Pagination { }

    public class BindingCondition { }

    public class SqlBinaryExpression { }

    public class SqlColumnsExpression { }

    public class IndexContents { }

    public class AssignCustomPropValuesToTipVersionRequest { }

    public class ResourceError { }

    public class FieldsDef { }

    public class DiffIndexDef { }

    public class DiffJobStatus { }

    public class DiffJobStatusBatch { }

    public class DiffManifestDef { }

    public class DiffQueryRequest { }

    public class DiffVersionsQueryRequest { }

    public class IndexJobStatus { }

    public class IndexJobStatusBatch { }

    public class IndexManifestDef { }

    public class IndexQueryRequest { }

    public class IndexVersionsQueryRequest { }

    public class PropertiesIndexDef { }
}
