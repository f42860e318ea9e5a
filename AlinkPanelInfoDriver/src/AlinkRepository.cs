/*
 * Reads panel, parameter, operator and dealer data from two Access database files in one folder,
 * and writes dealer data, all through one DbManager. The constructor takes the folder and password
 * from a SQL Server style connection string. The folder locates the files, and both values are
 * also spliced into cross-file join prefixes. Most queries are built by formatting ids into SQL
 * text, while the non-ADMIN user lookup and the dealer insert pass values as parameters. Each call
 * opens and closes its own connection inside DbManager, so the methods can be called in any order.
 */
using AlinkPanelInfoDriver.ALinkModel;
using CalveDor.DriverInterfaces.Interfaces;
using ServiceStack;
using ServiceStack.Logging;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;

namespace AlinkPanelInfoDriver
{
    public class AlinkRepository : IAlinkRepository
    {
        /// <summary>
        /// Data source of the connection string, used as the folder that holds ClientData.mdb and
        /// System.mdb.
        /// </summary>
        private  readonly string _databaseFolder;
        private readonly string _password;
        private readonly DbManager _db;

        private static readonly ILog Log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public AlinkRepository(string connectionString)
        {

            // Only DataSource and Password are read from the parsed string; any other keys it
            // holds are ignored.
            var builder = new SqlConnectionStringBuilder(connectionString);
            _databaseFolder = builder.DataSource;
            _password = builder.Password;

            Log.Info("Alink Repository constructor called databaseFolder:{0}".Fmt(_databaseFolder));

            // The folder and password are handed on so DbManager can build one connection string
            // per file.
            _db = new DbManager(_databaseFolder, _password);
        }

        /// <summary>
        /// Returns the summary query on ClientData.mdb, which joins each customer to its panel type
        /// row in System.mdb through a prefix carrying the folder and password. Access switch
        /// returns the value paired with the first true condition, so panel type 36 yields
        /// ProductId 33 and type 37 yields 32. Rows with lFlag set are excluded, and because the
        /// text ends inside the WHERE clause, callers can append further AND conditions.
        /// </summary>
        private string GetSqlForPanelSummaries()
        {
            return @"
                    SELECT A.iCustomerID AS Id,
                           A.cCustomerName as PanelName,
                           switch (
                              b.iPanelType = 28, 33,
                              b.iPanelType = 36, 33,
                              b.iPanelType = 40, 33,                                       
                              b.iPanelType = 54, 33,
                              b.iPanelType = 58, 33,
                              b.iPanelType = 30, 32,
                              b.iPanelType = 37, 32,
                              b.iPanelType = 38, 32,
                              b.iPanelType = 39, 32,
                              b.iPanelType = 55, 32,
                              b.iPanelType = 56, 32,
                              b.iPanelType = 57, 32
                           ) AS ProductId,
                           B.cPanelType AS ProductName,
                           A.cCustomerNo AS AccountNumber,
                           A.cCustomerContact AS Contact,
                           A.cReserve1 AS RomRevision,
                           A.cRemoteAddress AS IpAddress,
                           A.iRemotePort AS Port,
                           A.iPanelType,
                           A.cCustomerAddress AS StreetAddress,
                           A.cCustomerSuburb AS City,
                           A.cCustomerPCode AS ZipCode
                    FROM tabCustomer A
                    LEFT OUTER JOIN [;database={0}\System.mdb;pwd={1}].tabPanelType B
                    ON A.iPanelType=B.iPanelType
                    WHERE (A.lFlag IS NULL)
                      AND (B.iPanelType in (28,36,40,30,37,38,39))".Fmt(_databaseFolder, _password);
        }


        /// <summary>
        /// Runs the summary query and maps each row by column alias onto ALinkPanelSummary; a query
        /// with no rows gives an empty list.
        /// </summary>
        public List<ALinkPanelSummary> GetPanelSummaries(List<int> supportedProductIds)
        {
            return _db.ExecuteList<ALinkPanelSummary>(GetSqlForPanelSummaries());
        }

        public ALinkPanelSummary GetPanelSummary(List<int> supportedProductIds, int panelId)
        {
            // Appends an id filter to the base WHERE clause. With no matching customer,
            // ExecuteSingle returns a summary holding default values rather than null.
            var sqlForPanelSummaries = GetSqlForPanelSummaries() + " AND A.iCustomerID = {0}".Fmt(panelId);
           
            return _db.ExecuteSingle<ALinkPanelSummary>(sqlForPanelSummaries);
        }

        /// <summary>
        /// Looks up the description of one parameter address for a panel type in System.mdb, and
        /// falls back to the panel's base type when no option text is found. For example, if type
        /// 36 has no row for address 100 and its iBasPanelType is 28, the call repeats with 28 and
        /// 100. The chain goes on until a type with option text is found or a base type of 0 is
        /// reached.
        /// </summary>
        public AlinkColInfo GetAlinkAddrInfo(int iAlinkPanelType, int iAddr)
        {
            string sql = @"
                    SELECT iAddr AS iAdd,
                    iBar AS iBar,
                    iSize AS iDatasize,
                    cOpt AS sOptio,
                    iParaType AS iColType,
                    cDefaultValue AS sdefaultValue  
                    FROM ParaDescription 
                    WHERE iPanelType = {0} AND iAddr={1}".Fmt(iAlinkPanelType, iAddr);
            // With no matching row, or with a Null cOpt, sOptio keeps the constructor's empty
            // string, and that triggers the fallback.
            AlinkColInfo alinkColInfo= _db.ExecuteSingle<AlinkColInfo>(sql, DatabaseAlias.SystemDatabase);
            if (string.IsNullOrEmpty(alinkColInfo.sOptio))
            {
                int iBasPanelType = 0;
                sql = @"
                    SELECT iBasPanelType AS IntFldValue 
                    FROM tabPanelType 
                    WHERE iPanelType = {0}".Fmt(iAlinkPanelType);

                // A missing tabPanelType row leaves IntFldValue at 0, which ends the chain with
                // null.
                iBasPanelType = _db.ExecuteSingle<GetSingleIntFldValue>(sql, DatabaseAlias.SystemDatabase).IntFldValue;
                if (iBasPanelType > 0)
                {
                    return this.GetAlinkAddrInfo(iBasPanelType, iAddr);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return alinkColInfo;
            }
        }

        /// <summary>
        /// Loads one customer's connection details and stored parameter map, together with its
        /// panel type's data size and passcode address from System.mdb. Columns from an unmatched
        /// panel type come back Null and keep their defaults.
        /// </summary>
        public ALinkPanelInfo GetPanelInfo(int panelId)
        {
            var sql = @"
                    SELECT A.iCustomerID AS Id,
                           A.cCustomerName as PanelName,
                           A.cRemoteAddress AS IpAddress,
                           A.iRemotePort AS Port,
                           A.cParameters AS ParaMapData, 
                           B.iDataSize AS ParaMapLen,
                           B.iPanelType AS AlinkPanelType,
                           B.iPasscodeAddr AS PasscodeAddress 
                    FROM tabCustomer A
                    LEFT OUTER JOIN [;database={0}\System.mdb;pwd={1}].tabPanelType B
                    ON A.iPanelType=B.iPanelType
                    WHERE (A.lFlag IS NULL)
                    AND A.iCustomerId={2}".Fmt(_databaseFolder, _password, panelId);
            return _db.ExecuteSingle<ALinkPanelInfo>(sql); 
        }

        /// <summary>
        /// Returns the customer's raw cParameters text. With no row, it returns whatever
        /// ParameterMap holds on a newly constructed AlinkParameterMap.
        /// </summary>
        public string GetPanelParameterMap(int panelId)
        {
            var sql = @"
                    select cParameters as ParameterMap
                      from tabCustomer
                     where iCustomerId = {0}".Fmt(panelId);
            return _db.ExecuteSingle<AlinkParameterMap>(sql).ParameterMap;
        }

        /// <summary>
        /// Reads the cContent stored in tabPanelMisc for one customer and address, returned through
        /// the same ParameterMap property.
        /// </summary>
        public string GetPanelVirtualParameterValue(int icustomerID, int iAddr)
        {
            var sql = @"
                    select cContent as ParameterMap
                      from tabPanelMisc
                     where iCustomerID = {0} and iAddr = {1}".Fmt(icustomerID, iAddr);
            return _db.ExecuteSingle<AlinkParameterMap>(sql).ParameterMap;
        }

        /// <summary>
        /// Checks a certificate maker's credentials against dicUser in ClientData.mdb. A user name
        /// equal to ADMIN, in any case, is checked by password alone. Any other user must also have
        /// a dicAuthorityList row granting authority 46 at their authority level.
        /// </summary>
        public bool ValidateAsCertMaker(string username, string password)
        {
            Log.Info("ValidateAsCertmaker username:{0}".Fmt(username));
            var returnValue = false;
            string sql;
            if (username.CompareIgnoreCase("ADMIN") == 0)
            {
                // The fixed ADMIN name is formatted into the SQL, so the caller's spelling of it
                // never reaches the query.
                sql = @"
                    select cUserName,cPassword,iAuthorityLevel 
                      from dicUser
                     where cUserName = '{0}'".Fmt("ADMIN");
                var tmpuser =  _db.ExecuteSingle<ALinkOperatorInfo>(sql);
                Log.Info("ValidateAsCertmaker tmpuser.cUserName:{0}".Fmt(tmpuser.cUserName));
                if (string.IsNullOrEmpty(tmpuser.cUserName))
                {
                    // Without an ADMIN record there is no password to check, so no one is let in.
                    returnValue = false;
                }
                else
                {
                    // Plain ordinal string comparison, so the case of the password matters.
                    returnValue = password == tmpuser.cPassword;
                }
            }
            else
            {
                sql = @"
                    select cUserName,cPassword,iAuthorityLevel 
                      from dicUser
                     where cUserName = @userName";
                // A null user name is sent as an empty string.
                var userParameters = new List<DbParameter>
                {
                    new DbParameter("userName", ParameterDirection.Input, username ?? string.Empty)
                };
                var tmpuser = _db.ExecuteSingle<ALinkOperatorInfo>(sql, userParameters);
                Log.Info("ValidateAsCertmaker tmpuser.cUserName:{0}, iAuthorityLevel:{1}".Fmt(tmpuser.cUserName, tmpuser.iAuthorityLevel));
                // An unmatched name leaves cUserName null, so the authority query runs only for a
                // found user whose password matches.
                if (!string.IsNullOrEmpty(tmpuser.cUserName) && password == tmpuser.cPassword)
                {
                    Log.Info("ValidateAsCertmaker user is valid checking authority");
                    sql = @"
                        select count(iAuthorityLevel) as IntFldValue  
                          from dicAuthorityList
                         where iAuthorityLevel={0} and iAuthority=46".Fmt(tmpuser.iAuthorityLevel);
                    // Duplicate rows still pass, because any count of 1 or more grants access.
                    var authorityCount = _db.ExecuteSingle<GetSingleIntFldValue>(sql).IntFldValue;
                    Log.Info("ValidateAsCertmaker authorityCount = {0}".Fmt(authorityCount));
                    returnValue = authorityCount > 0;
                }
            }
            Log.Info("ValidateAsCertmaker returns {0}".Fmt(returnValue));
            return returnValue;
        }
       

        /// <summary>
        /// The dealer row; with none, a DealerData whose fields are all null.
        /// </summary>
        public DealerData GetDealer()
        {
            // Only the first row is read, so when there are several dealer rows, the one the
            // provider returns first is used.
            const string sql = @"
                    select cName as Name, cPhoneNumber as PhoneNumber, cAddress as Address, cEmail as Email,
                           cWebsite as Website, cContactName as ContactName, oLogo as LogoByteArray
                      from tabDealer";
            return _db.ExecuteSingle<DealerData>(sql);
        }

        /// <summary>
        /// Replaces the dealer data: every existing row is deleted, then one row is inserted. The
        /// two statements run on separate connections with no transaction, so a failing insert
        /// leaves the table empty.
        /// </summary>
        public void SaveDealer(DealerData dealer)
        {
            _db.ExecuteNonQuery("delete from tabDealer", new List<DbParameter>());
            const string sql = @"
                    insert into tabDealer (cName, cPhoneNumber, cAddress, cEmail, cWebsite, cContactName, oLogo)
                    values (@name, @phoneNumber, @address, @email, @website, @contactName, @logo)";
            // OleDb binds parameters by position, so this list must follow the order of the
            // placeholders; null fields are stored as DBNull.
            _db.ExecuteNonQuery(sql, new List<DbParameter>
            {
                new DbParameter("name", ParameterDirection.Input, dealer.Name),
                new DbParameter("phoneNumber", ParameterDirection.Input, dealer.PhoneNumber),
                new DbParameter("address", ParameterDirection.Input, dealer.Address),
                new DbParameter("email", ParameterDirection.Input, dealer.Email),
                new DbParameter("website", ParameterDirection.Input, dealer.Website),
                new DbParameter("contactName", ParameterDirection.Input, dealer.ContactName),
                new DbParameter("logo", ParameterDirection.Input, dealer.LogoByteArray)
            });
        }

        /// <summary>
        /// Builds a query that returns cParameters as ParameterMap for rows whose CustomerId equals
        /// the given id.
        /// </summary>
        private string GetPanelParametersSql(int panelId)
        {
            return @"
select cParameters as ParameterMap
  from tabCustomer
 where CustomerId = {0}".Fmt(panelId);
        }
    }
}
