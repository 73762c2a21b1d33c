namespace Autodesk.AecRepository.Elements
{
    /// <summary>
    /// Selects which service deployment SdkConfiguration.GetBaseUrl returns; Production is the default value (0).
    /// </summary>
    public enum AecRepositoryEnvironment
    {
        Production,
        Staging,
        QA
    }
}
