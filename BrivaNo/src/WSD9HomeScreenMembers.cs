/*
 * Holds the home-screen members of one transmitter, creating them one after another on
 * construction. Each member's read chain finishes before the next member is created. The list can
 * then refresh every member or join their Modbus units.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

using TelsaVan;
using SolsaVio;
using System.Windows.Forms;


namespace BrivaNo
{
    public class WSD9HomeScreenMembers : List<WSD9HomeScreenMember>
    {
        #region Properties and Events

        /// <summary>
        /// Slots 0 to 7, so members read selector items 700 to 707.
        /// </summary>
        public const int MemberIndexMax = 8;
        public IWSD9Transmitter Transmitter { get; private set; }
        public const int FirstMemberItemID = 700;

        #endregion


        #region Construction

        public WSD9HomeScreenMembers(IWSD9Transmitter transmitter)
        {
            Transmitter = transmitter;

            CreateMembers();
        }

        /// <summary>
        /// Blocks the calling thread for each member, pumping Application.DoEvents until
        /// CreatingMember clears; members are added in index order even if they resolved nothing.
        /// </summary>
        public void CreateMembers()
        {
            Clear();

            for (int memberIndex = 0; memberIndex < MemberIndexMax; memberIndex++)
            {
                WSD9HomeScreenMember member = new WSD9HomeScreenMember(Transmitter, memberIndex);
                while (member.CreatingMember)
                {
                    Application.DoEvents();
                }
                Add(member);
            }
        }

        /// <summary>
        /// Returns true whenever there is a transmitter and at least one member, whether or not
        /// each read started.
        /// </summary>
        public bool UpdateMembers()
        {
            bool initiated = false;

            if (Transmitter == null)
                return initiated;
            
            foreach (WSD9HomeScreenMember member in this)
            {
                member.Update();
                initiated = true;
            }

            return initiated;
        }

        /// <summary>
        /// Joins units with '|' in list order, so units ?, ? and ? give ?|?|?; no members give an
        /// empty string.
        /// </summary>
        public string GetAllModbusUnits()
        {
            StringBuilder sb = new StringBuilder();

            foreach (WSD9HomeScreenMember member in this)
            {
                if (sb.Length == 0)
                {
                    sb.Append(member.ModbusUnit);
                }
                else
                {
                    sb.AppendFormat("|{0}", member.ModbusUnit);
                }
            }

            return sb.ToString();
        }

        #endregion


    }
}
