namespace TrimmerConnection
{
    /// <summary>
    /// Ids of the trimmer connection's prompts and messages in the host's GUI string table.
    /// </summary>
    public enum ASTrimmerConnectionRes : uint
    {
        ust_msg_querySelectMainMember = 83501,
        ust_msg_querySelectSecondaryMember1 = 83502,
        ust_msg_querySelectSecondaryMember2 = 83503,
        ust_msg_cancelQuery = 83562,
        ust_Btn_Ok = 83567,
        ust_Btn_Cancel = 83568
    }
}
