/*
 * Row shapes that DbManager fills by column alias: an operator's name, password and authority
 * level, and a single integer result.
 */
namespace AlinkPanelInfoDriver
{
    internal class ALinkOperatorInfo
    {
        public string cUserName { get; set; }
        public string cPassword { get; set; }
        public int iAuthorityLevel { get; set; }
    }

    internal class GetSingleIntFldValue
    {
        public int IntFldValue { get; set; }
    }
}
