using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrivaNo;
using TelsaVan;
using Xunit;

namespace RCTConsole.Tests
{
    /// <summary>
    /// A BrivaNo transmitter set up the way WinSD9 does it: BrivaNo.dll in a Transmitters folder,
    /// 002's config files in the configuration folder, WSD9Transmitters in simulation, Load, ComServer.
    /// </summary>
    public sealed class RealBrivaNo : IDisposable
    {
        public TestFolder Dir { get; } = new TestFolder();
        public string PlugIns { get; }
        public WSD9Transmitters Transmitters { get; }
        public IWSD9Transmitter Txm { get; }

        public RealBrivaNo()
        {
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(repo, "BrivaNo"))) repo = Path.GetDirectoryName(repo);
            string config = Directory.CreateDirectory(Path.Combine(Dir.Path, "Configuration")).FullName;
            foreach (var f in Directory.GetFiles(Path.Combine(repo, "BrivaNo", "config")))
                File.Copy(f, Path.Combine(config, Path.GetFileName(f)));
            File.WriteAllText(Path.Combine(config, "winsd9.xml"), "<Settings />");
            PlugIns = Directory.CreateDirectory(Path.Combine(Dir.Path, "Transmitters")).FullName;
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BrivaNo.dll"), Path.Combine(PlugIns, "BrivaNo.dll"));
            WSD9Utility.WinSD9_CONFIGDIR = config;
            Transmitters = new WSD9Transmitters(PlugIns, true);
            Txm = Transmitters.CreateInstance("BrivaNo.BrivaNo");
            Assert.True(Txm.Load(), Txm.ErrorText);
            Txm.ComServer = Transmitters.ComServer;
            Txm.ComAddress = 1;
            Transmitters.Add(Txm);
        }

        public WSD9Item Item(int id) => Txm.Items.GetItem(id);

        /// <summary>Reads or writes with access control and waits for the answer, as TxmComFunctions.AccessItem does; null when nothing answers.</summary>
        public WSD9AsyncCom.WSD9AsyncCommEventArgs Access(WSD9Item item, bool write = false)
        {
            WSD9AsyncCom.WSD9AsyncCommEventArgs answer = null;
            WSD9AsyncCom.OnCompleteEventHandler done = (s, e) => answer = e;
            if (!(write ? Txm.WriteTxm(item, done, true) : Txm.ReadTxm(item, done, true))) return null;
            Ui.Until(() => answer != null);
            return answer;
        }

        public void Dispose() { Transmitters.ComServer.Reset(); Dir.Dispose(); }
    }

    public class BrivaNoTests
    {
        [Fact]
        public void LoadsFromTheTransmittersFolderAndConnectsInSimulation()
        {
            using (var b = new RealBrivaNo())
            {
                Assert.Equal(new[] { "BrivaNo.BrivaNo" }, b.Transmitters.AvailableTransmitters.Keys.ToArray());
                Assert.False(b.Txm.Connected);
                var flow = b.Item(59);
                var answer = b.Access(flow);
                Assert.Equal(WSD9ComHistoryEntry.ComErrorEnum.Ok, answer?.Result);
                Assert.True(b.Txm.Connected);
                Assert.Equal("9.16", b.Txm.SWVersionItem.Variables[0].Value);   // read first, to connect
                Assert.InRange(b.Txm.ToUnit(flow, 0), 495, 505);   // kg/h
                Assert.Equal(new[] { 59, 3 }, b.Txm.ComHistory.Select(h => h.Item.ItemID).ToArray());   // latest first
            }
        }

        [Fact]
        public void ExplorerWritesAValueInTheChosenUnitAndReadsItBack()
        {
            using (var b = new RealBrivaNo())
            {
                var tMin = b.Item(67);                 // Temperature minimum, float, Fixed
                tMin.Variables[0].Unit = 1;            // °F: slope 1.8, offset 32
                Assert.True(b.Txm.SetItemValue("212", tMin, 0));
                Assert.Equal(100f, tMin.Variables[0].Value);
                Assert.Equal(WSD9ComHistoryEntry.ComErrorEnum.Ok, b.Access(tMin, write: true)?.Result);
                tMin.Variables[0].Value = null;
                Assert.Equal(WSD9ComHistoryEntry.ComErrorEnum.Ok, b.Access(tMin)?.Result);
                Assert.Equal("212.00", b.Txm.GetItemValue(tMin, 0, WSD9Utility.ItemDisplayMode.ValueOnly, true));
            }
        }

        [Fact]
        public void EmptyOrOutOfRangeValuesAreRefused()
        {
            using (var b = new RealBrivaNo())
            {
                var address = b.Item(1);               // byte
                Assert.Equal(WSD9ComHistoryEntry.ComErrorEnum.Ok, b.Access(address)?.Result);
                Assert.False(b.Txm.SetItemValue("", address, 0));
                Assert.False(b.Txm.SetItemValue("256", address, 0));
                Assert.Equal((byte)1, address.Variables[0].Value);

                // A value never read and refused by SetItemValue is not sent at all.
                var setpoint = b.Item(93);
                Assert.False(b.Txm.SetItemValue("", setpoint, 0));
                Assert.False(b.Txm.WriteTxm(setpoint, (s, e) => { }, true));
                Assert.Empty(b.Transmitters.ComServer.CommandFIFO);
            }
        }

        [Fact]
        public void HomeScreenKeepsTheRegisterAddressAndCountTyped()
        {
            using (var b = new RealBrivaNo())
            {
                b.Txm.Protocols.Active = b.Txm.Protocols.OfType<WSD9ProtocolModBus>().Single();   // the boxes are ModBus's
                var settings = new WSD9Settings(Path.Combine(WSD9Utility.WinSD9_CONFIGDIR, "winsd9.xml"));
                WSD9HomeScreenForm Open()
                {
                    var f = new WSD9HomeScreenForm(b.Txm, b.Txm.Localizer, settings);
                    f.Show();
                    Assert.True(Ui.Until(() => f.HomeScreenMembers != null));
                    return f;
                }
                decimal Box(Form f, string name) => Ui.Get<C1.Win.C1InputPanel.InputNumericBox>(f, name).Value;
                var form = Open();
                Ui.Get<C1.Win.C1InputPanel.InputNumericBox>(form, "RegisterAddressNumBox").Value = 4720;   // the count follows: 6 float registers are left
                form.Close();
                form = Open();
                Assert.Equal(new[] { 4720m, 6m }, new[] { Box(form, "RegisterAddressNumBox"), Box(form, "RegisterCountNumBox") });
                form.Close();
            }
        }

        [Fact]
        public void HomeScreenMemberIsDoneWhenItsReadCannotStart()
        {
            using (var b = new RealBrivaNo())
            {
                b.Txm.ComServer = null;   // no line: the selector read is refused, no answer will come
                Assert.False(new WSD9HomeScreenMember(b.Txm, 0).CreatingMember);   // the home screen waits on it
            }
        }

        [Fact]
        public void HomeScreenRefreshShowsEachMemberInItsOwnRow()
        {
            using (var b = new RealBrivaNo())
            {
                var form = new WSD9HomeScreenForm(b.Txm, b.Txm.Localizer, new WSD9Settings(Path.Combine(WSD9Utility.WinSD9_CONFIGDIR, "winsd9.xml")));
                form.Show();
                Assert.True(Ui.Until(() => form.HomeScreenMembers != null));
                b.Txm.ComServer = null;   // the line is gone: no read answer redraws a row
                Ui.Call(form, "RefreshButton_Click", null, null);
                var grid = Ui.Get<C1.Win.C1FlexGrid.C1FlexGrid>(form, "MembersFlexGrid");
                Assert.Equal(form.HomeScreenMembers.Select(m => m.DisplayItem?.TitleForList ?? ""), Enumerable.Range(1, 8).Select(row => grid[row, 0]));
                form.Close();
            }
        }

        [Fact]
        public void SensorSizeEditorKeepsTheValuesTypedWhenASensorIsAdded()
        {
            using (var b = new RealBrivaNo())
            {
                var sizes = new BrivaNo.Functions.SensorSizeTable.RCSSensorSizes(b.Txm);
                sizes.CreateDefaultSizes();
                var form = new BrivaNo.Functions.SensorSizeTable.SensorSizeEditorForm(sizes, b.Txm.Localizer, new WSD9Settings(Path.Combine(WSD9Utility.WinSD9_CONFIGDIR, "winsd9.xml")));
                form.Show();
                var grid = Ui.Get<C1.Win.C1FlexGrid.C1FlexGrid>(form, "fgSensorSizes");
                int name = grid.Cols["Name"].Index;
                grid[1, name] = "Typed";
                FunctionRun.Press(form, "butAdd");
                Assert.Equal(new object[] { "Typed", "RCS-" + sizes.Count }, new[] { grid[1, name], grid[grid.Rows.Count - 1, name] });
                form.Close();
            }
        }

        /// <summary>Queues a request built by protocol and returns its entry without sending it.</summary>
        private static WSD9ComHistoryEntry Request(RealBrivaNo b, IWSD9Protocol protocol, WSD9Item item, bool write = false)
        {
            Assert.True(write ? protocol.WriteTxm(b.Txm, item, null) : protocol.ReadTxm(b.Txm, item, null));
            return b.Transmitters.ComServer.CommandFIFO.Last();
        }

        private static WSD9AsyncCom.WSD9AsyncCommEventArgs Answer(IWSD9Protocol protocol, WSD9ComHistoryEntry entry)
        {
            var e = new WSD9AsyncCom.WSD9AsyncCommEventArgs(WSD9ComHistoryEntry.ComErrorEnum.Ok, entry);
            protocol.Validate(e);
            return e;
        }

        [Fact]
        public void SyrinexProtocolBuildsAsciiFramesAndChecksTheAnswer()
        {
            using (var b = new RealBrivaNo())
            {
                var syrinex = b.Txm.Protocols.OfType<WSD9ProtocolSyrinexMassmeter>().Single();
                var limit = b.Item(29);                // Zero start limit, float
                limit.Variables[0].Value = 5f;
                Assert.Equal("\u00011W1D00000A040\r", Request(b, syrinex, limit, write: true).CmdString);
                Assert.Equal("\u00011A271\r", Request(b, syrinex, b.Item(295)).CmdString);   // bank 1

                var read = Request(b, syrinex, limit);
                Assert.Equal("\u00011A1D0\r", read.CmdString);
                limit.Variables[0].Value = null;
                read.AnswString = "\u0001100" + "1D0" + "0000A040\r";
                Assert.Equal(WSD9ComHistoryEntry.ComErrorEnum.Ok, Answer(syrinex, read).Result);
                Assert.Equal(5f, limit.Variables[0].Value);

                read = Request(b, syrinex, limit);
                read.AnswString = "\u0001100" + "1E0" + "0000A040\r";   // another item
                Assert.Equal(WSD9ComHistoryEntry.ComErrorEnum.ShortTxmAnswer, Answer(syrinex, read).Result);
                read = Request(b, syrinex, limit);
                read.AnswString = "\u0001100" + "1D0" + "\r";           // no data
                Assert.Equal(WSD9ComHistoryEntry.ComErrorEnum.DataLength, Answer(syrinex, read).Result);
            }
        }

        [Fact]
        public void ModBusProtocolBuildsRtuFramesWithCrcAndChecksTheAnswer()
        {
            using (var b = new RealBrivaNo())
            {
                var modbus = b.Txm.Protocols.OfType<WSD9ProtocolModBus>().Single();
                b.Txm.ComAddress = 0x11;
                b.Txm.Endianness = ComEndianness.BigEndian;
                Assert.Equal(0x8776, modbus.GetCRC(new byte[] { 0x11, 0x03, 0x00, 0x6B, 0x00, 0x03 }, 6));   // Modbus spec example
                var limit = b.Item(29);
                limit.Variables[0].Value = 5f;
                Assert.Equal(new byte[] { 0x11, 0x10, 0x00, 0x1D, 0x00, 0x02, 0x04, 0x40, 0xA0, 0x00, 0x00, 0x72, 0x18 },
                             Request(b, modbus, limit, write: true).CmdBuffer);

                var read = Request(b, modbus, limit);
                Assert.Equal(new byte[] { 0x11, 0x03, 0x00, 0x1D, 0x00, 0x02, 0x56, 0x9D }, read.CmdBuffer);
                limit.Variables[0].Value = null;
                read.AnswBuffer = new byte[] { 0x11, 0x03, 0x04, 0x40, 0xA0, 0x00, 0x00, 0xFE, 0x10 };
                Assert.Equal(WSD9ComHistoryEntry.ComErrorEnum.Ok, Answer(modbus, read).Result);
                Assert.Equal(5f, limit.Variables[0].Value);

                read = Request(b, modbus, limit);
                read.AnswBuffer = new byte[] { 0x11, 0x03, 0x04, 0x40, 0xA0, 0x00, 0x00, 0xFE, 0x11 };
                Assert.Equal(WSD9ComHistoryEntry.ComErrorEnum.CheckSumError, Answer(modbus, read).Result);
                read = Request(b, modbus, limit);
                read.AnswBuffer = new byte[] { 0x12, 0x03, 0x04, 0x40, 0xA0, 0x00, 0x00, 0xFE, 0x10 };
                Assert.Equal(WSD9ComHistoryEntry.ComErrorEnum.ComAddress, Answer(modbus, read).Result);
                read = Request(b, modbus, limit);
                read.AnswBuffer = new byte[] { 0x11, 0x83, 0x03, 0x00, 0xF4, 0, 0, 0, 0 };   // exception: access denied
                Assert.Equal(WSD9ComHistoryEntry.ComErrorEnum.AccessDenied, Answer(modbus, read).Result);
            }
        }
    }
}
