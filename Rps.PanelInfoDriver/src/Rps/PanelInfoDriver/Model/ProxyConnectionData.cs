/*
 * Holds a panel's connection settings: an id, a GUID string, MEID, phone number, IP address, port
 * and a VPN flag.
 */
namespace Rps.PanelInfoDriver.Model
{
    public class ProxyConnectionData
    {
        #region Construction and Destruction - Public
        
        /// <summary>
        /// Sets every string member to empty so a new instance holds no null strings.
        /// PanelCellularId and Port start at 0, and UseVpn starts at false.
        /// </summary>
        public ProxyConnectionData()
        {
			this._panelGuid = string.Empty;
			this.Meid = string.Empty;
			this.PhoneNumber = string.Empty;
			this.IpAddress = string.Empty;
		}
        #endregion

        #region Properties - Public

		public virtual int PanelCellularId { get; set; }

		private string _panelGuid;
		public virtual string PanelGuid 
		{ 
			get
			{
				return this._panelGuid;
			} 
			
			set
			{
				this._panelGuid = value;
			}
		}

		public virtual string Meid { get; set; }

		public virtual string PhoneNumber { get; set; }

		public virtual string IpAddress { get; set; }

		public virtual int Port { get; set; }

		public virtual bool UseVpn { get; set; }
    #endregion
    }
}
