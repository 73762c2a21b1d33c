namespace ParametersServiceDB.Administration.Entities
{
    /// <summary>
    /// An account of the administration service.
    /// </summary>
    public class Account
    {
        public string? Id { get; set; }

        public string? Name { get; set; }
    }
}
