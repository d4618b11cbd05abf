// Stands in for the RCT Console registration web service (the SOAP service behind
// WSD9UpdateLib.RCTConsoleServiceReference.RCTConsoleService): a small SOAP 1.1 server on 127.0.0.1
// that checks the service account in the AuthenticationHeader, reads the user info the client
// sends (WSD9UserInfo's encrypted text, read back with WSD9UserInfo itself) and answers
// IsUserRegistered, RegisterUser and UpdateUser from the users it has registered. Users are kept
// in memory, and in a file (one tab-separated line each) when one is given.
// Start: mono RegService.exe --port 8089 --user USER --password PASSWORD [--users FILE]
// (the values of Settings/AutoUpdate ServiceUrl, ServiceUser and ServicePassword in winsd9.xml);
// stop: kill its pid, or Stop() when hosted in-process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using WSD9UpdateLib;
using WSD9UpdateLib.RCTConsoleServiceReference;

namespace RegService
{
    public class RegService
    {
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly HttpListener mListener = new HttpListener();
        private readonly string mUser;
        private readonly string mPassword;
        private readonly string mUsersFile;
        private readonly List<WSD9UserInfo> mUsers = new List<WSD9UserInfo>();

        public RegService(int port, string user, string password, string usersFile)
        {
            mUser = user;
            mPassword = password;
            mUsersFile = usersFile;
            mListener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            if (!string.IsNullOrEmpty(mUsersFile) && File.Exists(mUsersFile))
            {
                foreach (string line in File.ReadAllLines(mUsersFile).Where(l => l.Length > 0))
                {
                    string[] f = line.Split('\t');
                    mUsers.Add(new WSD9UserInfo(f[0], f[1], f[3], f[4], f[2], f[6]) { SoftwareName = f[5], VendorName = f[7] });
                }
            }
        }

        public void Start()
        {
            mListener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            mListener.Close();
        }

        private void Serve()
        {
            while (mListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = mListener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string method = string.Empty;
            string answer;
            int status = 200;
            try
            {
                XmlDocument request = new XmlDocument();
                request.Load(context.Request.InputStream);
                XmlNamespaceManager ns = new XmlNamespaceManager(request.NameTable);
                ns.AddNamespace("soap", SoapNamespace);
                XmlElement call = (XmlElement)request.SelectSingleNode("/soap:Envelope/soap:Body/*", ns);
                XmlNode header = request.SelectSingleNode("/soap:Envelope/soap:Header/*[local-name()='AuthenticationHeader']", ns);
                method = call.LocalName;
                RegisteredResultEnum result;
                if (header == null || Text(header, "User") != mUser || Text(header, "Password") != mPassword)
                {
                    result = RegisteredResultEnum.NotAuthenticated;
                }
                else
                {
                    result = Call(method, new WSD9UserInfo(call.FirstChild == null ? string.Empty : call.FirstChild.InnerText));
                }
                answer = string.Format("<{0}Response xmlns=\"{1}\"><{0}Result>{2}</{0}Result></{0}Response>",
                                       method, RCTConsoleService.ServiceNamespace, result);
            }
            catch (Exception ex)
            {
                status = 500;
                answer = string.Format("<soap:Fault><faultcode>soap:Server</faultcode><faultstring>{0}</faultstring></soap:Fault>",
                                       System.Security.SecurityElement.Escape(ex.Message));
            }
            Console.WriteLine("{0:s} {1} -> {2}", DateTime.Now, method, answer);
            byte[] body = Encoding.UTF8.GetBytes(string.Format(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"{0}\"><soap:Body>{1}</soap:Body></soap:Envelope>",
                SoapNamespace, answer));
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static string Text(XmlNode node, string name)
        {
            XmlNode child = node.SelectSingleNode(string.Format("*[local-name()='{0}']", name));
            return child == null ? null : child.InnerText;
        }

        /// <summary>
        /// A user is known by name, company and PC (the fields IsUserRegistered sends).
        /// </summary>
        private RegisteredResultEnum Call(string method, WSD9UserInfo info)
        {
            if (string.IsNullOrEmpty(info.FirstName) || string.IsNullOrEmpty(info.LastName) || string.IsNullOrEmpty(info.CompanyName))
            {
                return RegisteredResultEnum.NotCompleteUserInfo;
            }
            lock (mUsers)
            {
                int index = mUsers.FindIndex(u => Same(u.FirstName, info.FirstName) && Same(u.LastName, info.LastName)
                                                  && Same(u.CompanyName, info.CompanyName) && Same(u.HWInfo, info.HWInfo));
                switch (method)
                {
                    case "IsUserRegistered":
                        return index >= 0 ? RegisteredResultEnum.Registered : RegisteredResultEnum.NotRegistered;
                    case "RegisterUser":
                        if (string.IsNullOrEmpty(info.EmailAddress))
                        {
                            return RegisteredResultEnum.NotCompleteUserInfo;
                        }
                        if (index < 0)
                        {
                            mUsers.Add(info);
                        }
                        else
                        {
                            mUsers[index] = info;
                        }
                        return Save();
                    case "UpdateUser":
                        if (index < 0)
                        {
                            return RegisteredResultEnum.NotRegistered;
                        }
                        info.SoftwareName = mUsers[index].SoftwareName;
                        info.VendorName = mUsers[index].VendorName;
                        mUsers[index] = info;
                        return Save();
                    default:
                        throw new ArgumentException("Unknown method " + method);
                }
            }
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private RegisteredResultEnum Save()
        {
            if (string.IsNullOrEmpty(mUsersFile))
            {
                return RegisteredResultEnum.Registered;
            }
            try
            {
                File.WriteAllLines(mUsersFile, mUsers.Select(u => string.Join("\t", u.FirstName, u.LastName, u.EmailAddress,
                    u.CompanyName, u.HWInfo, u.SoftwareName, u.SoftwareVersion, u.VendorName)));
                return RegisteredResultEnum.Registered;
            }
            catch (IOException)
            {
                return RegisteredResultEnum.DatabaseError;
            }
        }

        public static void Main(string[] args)
        {
            Dictionary<string, string> options = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                options[args[i]] = args[i + 1];
            }
            string usersFile;
            options.TryGetValue("--users", out usersFile);
            RegService service = new RegService(int.Parse(options["--port"]), options["--user"], options["--password"], usersFile);
            service.Start();
            Console.WriteLine("Registration service stand-in on 127.0.0.1:{0}", options["--port"]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
