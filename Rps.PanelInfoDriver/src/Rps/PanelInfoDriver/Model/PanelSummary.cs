/*
 * Holds one panel's descriptive record and its connection list, and keeps the IP address, port and
 * timeout together in one comma-joined TempPassCode string. The IpAddress, Port and Timeout
 * getters split that string and each reads one field. Their setters rebuild the whole string
 * through the TempPassCode setter, which pads or cuts it to exactly three fields. Because the
 * backing field starts as ",," and every TempPassCode assignment keeps three fields, those setters
 * can index fields 1 and 2 without a length check. PanelTypeName and ProductId read through
 * PanelType, so PanelType must be assigned before either is used.
 */
namespace Rps.PanelInfoDriver.Model
{
    using System.Collections.Generic;
	using Ixdalin.CertMaker.Model;
	
	/// <summary>
	/// Panel record that also packs IP address, port and timeout into TempPassCode as
	/// "ip,port,timeout".
	/// </summary>
	public class PanelSummary
    {
		#region private data
		private IList<ProxyConnectionData> _panelConnectionDataList;
		/// <summary>
		/// Starts as three empty fields, so before anything is assigned the getters return "" for
		/// IP and port and 500 for the timeout.
		/// </summary>
		private string _tempPassCode = ",,";
		#endregion

		public PanelSummary()
		{
			// Starts as an empty list, so callers can add connection entries without first
			// assigning one.
			this._panelConnectionDataList = new List<ProxyConnectionData>();
		}

		public virtual string Guid { get; private set; }

		public virtual PanelTypes PanelType { get; set; }

        public virtual string Name { get; set; }

		public virtual string PanelTypeName
		{
		    // Throws if PanelType has not been set.
		    get { return PanelType.Name; }
		}

		public virtual int ProductId
		{
		    // Like PanelTypeName, this needs PanelType to be assigned first.
		    get { return PanelType.ProductId; }
		}
		public virtual string AccountNumber { get; set; }

		public virtual string Description { get; set; }

		public virtual string Alias { get; set; }

		public virtual string Address { get; set; }

		public virtual string City { get; set; }

		public virtual string State { get; set; }

		public virtual string ZipCode { get; set; }

		public virtual int Active { get; set; }

		public virtual string Category { get; set; }

		public virtual string Contact { get; set; }

		public virtual string RomRevision { get; set; }

		public virtual int ConnectionType { get; set; }

        public virtual int DataLockId { get; set; }

		public virtual IList<ProxyConnectionData> PanelConnectionDataList
		{
			get
			{
				return this._panelConnectionDataList;
			}

			set
			{
				this._panelConnectionDataList = value;
			}
		}

		#region Model specific for Panel Summary.
		public virtual string TempPassCode 
        { 
        	get
        	{
                return this._tempPassCode;
            }
			
			set
			{
				string[] temp = value.Split(',');
				if (temp.Length == 1)
				{
					this._tempPassCode = string.Format("{0},,", temp[0]);
				}
				else if (temp.Length == 2)
				{
					this._tempPassCode = string.Format("{0},{1},", temp[0], temp[1]);
				}
				else
				{
					this._tempPassCode = string.Format("{0},{1},{2}", temp[0], temp[1], temp[2]);
				}
			}
		}

		public override string ToString()
		{
		    return string.Format("Name: {0}", Name);
		}

        public virtual string IpAddress
        {
        	get
        	{
				// Returns an empty string unless TempPassCode holds exactly three fields.
				var result = string.Empty;

				if (!string.IsNullOrEmpty(TempPassCode))
				{
					var temp = TempPassCode.Split(',');
					if (temp.Length == 3)
					{
						result = temp[0];
					}
				}

        		return result;
            }
			
            set
            {
				// TempPassCode always holds three fields, empty ones included.
				var temp = TempPassCode.Split(',');

                // Keeps the stored port and timeout and replaces only the first field; the result
                // goes through the TempPassCode setter again, so it is normalized to three fields.
                TempPassCode = string.Format("{0},{1},{2}", value, temp[1], temp[2]);
			}
		}

		public virtual string Port
		{
                get
                {
                    var result = string.Empty;

                    if (!string.IsNullOrEmpty(TempPassCode))
                    {
                        var temp = TempPassCode.Split(',');
                        if (temp.Length == 3)
                        {
                            result = temp[1];
                        }
                    }

                    return result;
            }

                set
                {
                    // Same three-field precondition as the IpAddress setter.
                    var temp = TempPassCode.Split(',');

                    // Replaces only the middle field; with ",," stored, setting "80" gives ",80,".
                    TempPassCode = string.Format("{0},{1},{2}", temp[0], value, temp[2]);
				}
		        
		}

		public virtual int Timeout
		{
			get
			{
				var strTimeout = string.Empty;
                if (!string.IsNullOrEmpty(TempPassCode))
                {
                    var temp = TempPassCode.Split(',');
					if (temp.Length == 3)
					{
						strTimeout = temp[2];
					}
				}

				// The timeout defaults to 500 when the field is empty; if present but unparsable,
				// TryParse leaves the result at 0.
				var result = 500;

				if (!string.IsNullOrEmpty(strTimeout))
				{
					int.TryParse(strTimeout, out result);
				}

				return result;
			}
            
			set
			{
                // Same three-field precondition as the IpAddress setter.
                var temp = TempPassCode.Split(',');

                TempPassCode = string.Format("{0},{1},{2}", temp[0], temp[1], value); 
			}
		}
		#endregion

		public virtual UnattendedModes UnattendedStatus { get; set; }

    }
}
