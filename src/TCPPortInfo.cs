/*
 * Describes one TCP or UDP endpoint to watch by host name, protocol and port, and turns it into
 * and out of a single CSV string. The string holds four items: a fixed "/TCPPortWatch/" header,
 * the host, the protocol as its enum number and the port. For example, host "host1", TCP and port
 * 443 are encoded as the items header, "host1", "100", "443". Reading a null or empty string
 * resets to the defaults instead of failing.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.ConfigurationFile;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Monitor
{
    public class TCPPortInfo
    {
        const string c_Header = "/TCPPortWatch/";

        public string FQDN { get; set; }

        /// <summary>
        /// The protocol is stored as its number in the encoded text, so TCP is written as "100".
        /// </summary>
        public enum PortTypeCode { TCP = 100, UDP = 200 }; //※0禁止！
        public PortTypeCode PortType { get; set; }

        public int PortNumber { get; set; }

        //-------------------------------
        public TCPPortInfo()
        {
            doClear();
        }

        /// <summary>
        /// The defaults are an empty host, TCP and port 0; both the empty constructor and an empty
        /// encoded string use them.
        /// </summary>
        private void doClear()
        {
            this.FQDN = string.Empty;
            this.PortType = PortTypeCode.TCP;
            this.PortNumber = 0;
        }

        //-------------------------------
        public TCPPortInfo(string inEncodeString)
        {
            // Goes through the private setter, so a badly formed string throws a UserException
            // while the object is being built.
            this.EncodeString = inEncodeString;
        }

        //-------------------------------
        public string EncodeString
        {
            get
            {
                CSV outCSV = new CSV(4);
                outCSV[0] = c_Header;
                outCSV[1] = this.FQDN;
                outCSV[2] = ((int)this.PortType).ToString();
                outCSV[3] = this.PortNumber.ToString();

                return outCSV.Plain;
            }
            private set
            {
                // A null or empty string is not an error: the fields are reset to the defaults.
                if (string.IsNullOrEmpty(value))
                {
                    this.doClear();
                    return;
                }
                CSV csv = new CSV(value, CSV.StringStyle.Std);
                // The numbered UserException messages tell apart the failure points: wrong item
                // count, wrong header, bad protocol, bad port.
                if (csv.Items.Length != 4)
                {
                    throw new UserException("Endpoint_TCPPortInfo EncodeString Error 1:" + value);
                }
                // The header must match exactly, so a CSV written for another kind of endpoint is
                // refused here.
                if (csv[0] != c_Header)
                {
                    throw new UserException("Endpoint_TCPPortInfo EncodeString Error 2:" + value);
                }
                this.FQDN = csv[1];

                PortTypeCode pPortType;
                // The protocol item is read as the enum's number, matching the getter, which
                // writes ((int)PortType).
                if (EnumMethod.TryParse_Number<PortTypeCode>(csv[2], out pPortType) == false)
                {
                    throw new UserException("Endpoint_TCPPortInfo EncodeString Error 3:" + value);
                }
                this.PortType = pPortType;

                int pPortNumber;
                // The port only has to parse as an int; its numeric range is not checked here.
                if (int.TryParse(csv[3], out pPortNumber) == false)
                {
                    throw new UserException("Endpoint_TCPPortInfo EncodeString Error 4:" + value);
                }
                this.PortNumber = pPortNumber;
            }
        }


    }
}
