// SOAP client proxy of the RCT Console registration web service, in the form of a generated web
// reference, written from how WSD9FtpClient calls it (document/literal, one string argument, the
// user name and password in an AuthenticationHeader). The service address is not part of the
// code: WSD9FtpClient reads it from the settings (AutoUpdate/ServiceUrl) into DefaultUrl.
namespace WSD9UpdateLib.RCTConsoleServiceReference
{
    using System.Data;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "RCTConsoleServiceSoap", Namespace = RCTConsoleService.ServiceNamespace)]
    public partial class RCTConsoleService : SoapHttpClientProtocol
    {
        public const string ServiceNamespace = "http://tempuri.org/";

        /// <summary>
        /// The address each new proxy starts with.
        /// </summary>
        public static string DefaultUrl { get; set; }

        public RCTConsoleService()
        {
            this.Url = DefaultUrl;
        }

        public AuthenticationHeader AuthenticationHeaderValue { get; set; }

        [SoapHeader("AuthenticationHeaderValue")]
        [SoapDocumentMethod(ServiceNamespace + "IsUserRegistered", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public RegisteredResultEnum IsUserRegistered(string userInfo)
        {
            object[] results = this.Invoke("IsUserRegistered", new object[] { userInfo });
            return (RegisteredResultEnum)results[0];
        }

        [SoapHeader("AuthenticationHeaderValue")]
        [SoapDocumentMethod(ServiceNamespace + "RegisterUser", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public RegisteredResultEnum RegisterUser(string userInfo)
        {
            object[] results = this.Invoke("RegisterUser", new object[] { userInfo });
            return (RegisteredResultEnum)results[0];
        }

        [SoapHeader("AuthenticationHeaderValue")]
        [SoapDocumentMethod(ServiceNamespace + "UpdateUser", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public RegisteredResultEnum UpdateUser(string userInfo)
        {
            object[] results = this.Invoke("UpdateUser", new object[] { userInfo });
            return (RegisteredResultEnum)results[0];
        }
    }

    /// <summary>
    /// The service account sent in the SOAP header of every call.
    /// </summary>
    [XmlType(Namespace = RCTConsoleService.ServiceNamespace)]
    [XmlRoot(Namespace = RCTConsoleService.ServiceNamespace, IsNullable = false)]
    public class AuthenticationHeader : SoapHeader
    {
        public string User { get; set; }

        public string Password { get; set; }
    }

    /// <summary>
    /// The answer of every call.
    /// </summary>
    [XmlType(Namespace = RCTConsoleService.ServiceNamespace)]
    public enum RegisteredResultEnum
    {
        Registered,
        NotRegistered,
        NotCompleteUserInfo,
        NotAuthenticated,
        DatabaseError
    }

    /// <summary>
    /// The registration record of a user, as the service's data set holds it.
    /// </summary>
    public partial class SyrinexRegistrationDataSet : DataSet
    {
        public partial class syrinexSwRegistrationRow : DataRow
        {
            internal syrinexSwRegistrationRow(DataRowBuilder rb)
                : base(rb)
            {
            }
        }
    }
}
