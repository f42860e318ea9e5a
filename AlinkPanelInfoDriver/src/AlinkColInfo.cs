/*
 * Holds one parameter-address description row read by the repository. The constructor presets
 * empty option text and a column type of 3, and query results overwrite only their non-Null
 * columns.
 */
namespace AlinkPanelInfoDriver
{
    public class AlinkColInfo
    {
       public int iAdd { get; set; }
       public int iDatasize{ get; set; }
       public int iBar { get; set; }
       public string sOptio { get; set; }
       public int iColType { get; set; }
       public string sdefaultValue { get; set; }

       public AlinkColInfo()
        {
            this.iAdd = 0;
            this.iBar = 0;
            this.iDatasize = 0;
            this.sOptio = "";
            this.iColType = 3;
        }
    }
}
