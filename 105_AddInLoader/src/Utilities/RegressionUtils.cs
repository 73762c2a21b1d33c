namespace AddInLoader.Utilities
{
    /// <summary>
    /// Switches for the checks that regression runs turn on.
    /// </summary>
    public static class RegressionUtils
    {
        /// <summary>
        /// Whether a core assembly missing from its expected place is reported; off unless the
        /// environment variable ADDIN_LOADER_CORE_ASSEMBLY_VALIDATIONS is "1" or a caller turns it on.
        /// </summary>
        public static bool RunCoreAssemblyValidations { get; set; } =
            System.Environment.GetEnvironmentVariable("ADDIN_LOADER_CORE_ASSEMBLY_VALIDATIONS") == "1";
    }
}
