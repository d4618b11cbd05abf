using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using TelsaVan;
using Xunit;

namespace RCTConsole.Tests
{
    /// <summary>The TelsaVan jobs that need a transmitter, run on a real BrivaNo (see RealBrivaNo).</summary>
    public class TelsaVanTransmitterTests
    {
        private const WSD9ComHistoryEntry.ComErrorEnum Ok = WSD9ComHistoryEntry.ComErrorEnum.Ok;

        [Fact]
        public void SimulationAnswersAReadInEachModeAndWithAnExpression()
        {
            using (var b = new RealBrivaNo())
            {
                var sim = new WSD9Simulation { Items = b.Txm.Items };
                var read = new WSD9ComHistoryEntry { CmdLetter = 'R' };
                Func<WSD9Item, object> simulate = item => { Assert.True(sim.ExecuteSimulation(item, read)); return item.Variables[0].Value; };
                Func<WSD9Simulation.SimulationModeEnum, string, WSD9Item> first = (mode, type) => b.Txm.Items.First(i =>
                    i.Variables.Count == 1 && i.Variables[0].SimulationMode == mode && i.Variables[0].Expression == ""
                    && b.Txm.DataTypes.GetDataType(i.Variables[0].ItemDataType).TypeName == type);

                var fixd = first(WSD9Simulation.SimulationModeEnum.Fixed, "float");
                Assert.Equal(fixd.Variables[0].SimulatedValue, simulate(fixd));
                var deviation = first(WSD9Simulation.SimulationModeEnum.Deviation, "float").Variables[0];
                float mid = (float)deviation.SimulatedValue, max = (float)deviation.SimulationDeviationMax;
                Assert.InRange((float)simulate(deviation.Parent.Parent), mid - max, mid + max);
                // BrivaNo.xml has no incremental item: a fixed uint item is switched to them, as the config editor does.
                var counter = first(WSD9Simulation.SimulationModeEnum.Fixed, "uint");
                counter.Variables[0].SimulationMode = WSD9Simulation.SimulationModeEnum.Incremental;
                counter.Variables[0].SimulatedValue = (ushort)16;
                counter.Variables[0].SimulationIncrement = 2;
                Assert.Equal((ushort)18, simulate(counter));
                Assert.Equal((ushort)20, simulate(counter));
                counter.Variables[0].SimulationMode = WSD9Simulation.SimulationModeEnum.IncrementalDeviation;
                counter.Variables[0].SimulationDeviationMax = 3;
                Assert.InRange((ushort)simulate(counter), 22, 25);

                // Current output 1 = 4+ITM58*16, flow rate percentage ITM58 = ITM59/ITM47 (a fraction)
                double current = Convert.ToDouble(simulate(b.Item(120)));
                double percent = Convert.ToDouble(b.Item(58).Variables[0].Value);
                Assert.Equal(Convert.ToDouble(b.Item(59).Variables[0].Value) / Convert.ToDouble(b.Item(47).Variables[0].Value), percent, 3);
                Assert.Equal(4 + percent * 16, current, 3);
                Assert.Equal(2, sim.Calculate(deviation, "ITM1+ITM16"), 9);   // communication address 1, sensor size 1
                // An item referencing itself, or one referencing it back, is not evaluated again: its value so far is used.
                b.Item(58).Variables[0].Expression = "ITM58+ITM120-4";
                Assert.Equal(4 + (percent + current - 4) * 16, Convert.ToDouble(simulate(b.Item(120))), 3);
            }
        }

        [Fact]
        public void ItemListSavesAndLoadsIntoASessionWithoutTheTransmitter()
        {
            using (var b = new RealBrivaNo())
            {
                var list = new WSD9ItemList(null);
                foreach (int id in new[] { 59, 3, 142 })
                    list.AddItem(new WSD9ItemListElement(list) { Transmitter = b.Txm, Item = b.Item(id) });
                b.Item(59).Variables[0].Value = 501.5f;
                b.Item(3).Variables[0].Value = "9.16";
                b.Item(142).Variables[0].Value = 123456UL;                    // password level, ulong
                b.Txm.Title = "Line 1";
                string file = b.Dir.File("list.ilsx");
                Assert.True(list.Save(file), list.Error?.Message);

                var session = new WSD9Transmitters(b.PlugIns, true);
                var loaded = new WSD9ItemList(null);
                Assert.True(loaded.Load(session, file), loaded.Error?.Message);
                var txm = Assert.Single(session);                             // created for the list
                Assert.NotSame(b.Txm, txm);
                Assert.Equal("Line 1", txm.Title);
                Assert.Equal(new[] { 59, 3, 142 }, loaded.Select(e => e.Item.ItemID));
                Assert.All(loaded, e => Assert.Same(txm, e.Transmitter));
                Assert.Equal(501.5f, loaded[0].Item.Variables[0].Value);
                Assert.Equal("9.16", loaded[1].Item.Variables[0].Value);
                Assert.Equal(123456UL, Convert.ToUInt64(loaded[2].Item.Variables[0].Value));
            }
        }

        [Fact]
        public void ItemListCopyKeepsTheUnsavedEditsOfItsItems()
        {
            using (var b = new RealBrivaNo())
            {
                var list = new WSD9ItemList(null);
                list.AddItem(new WSD9ItemListElement(list) { Transmitter = b.Txm, Item = b.Item(59) });
                list.Changed = false;                                         // as after saving it
                b.Item(59).Historian = true;                                  // edited in the configuration editor
                list.Clone();                                                 // as the graph wizard does
                Assert.True(b.Item(59).Changed);
            }
        }

        [Fact]
        public void ItemListEditorGivenNoTransmitterListsTheItemsOfTheFirst()
        {
            using (var b = new RealBrivaNo())
            using (var editor = new WSD9ItemListEditor())
            {
                editor.Install(b.Transmitters, null, null, b.Dir.Path);
                Assert.Equal(b.Txm.Items.Count + 1, Ui.Get<C1.Win.C1FlexGrid.C1FlexGrid>(editor, "fgSource").Rows.Count);
            }
        }

        [Fact]
        public void ItemListOpensABackupWithAnItemTheTransmitterDoesNotKnow()
        {
            using (var b = new RealBrivaNo())
            {
                var list = new WSD9ItemList(null);
                foreach (int id in new[] { 59, 3, 47 })
                    list.AddItem(new WSD9ItemListElement(list) { Transmitter = b.Txm, Item = b.Item(id) });
                var backup = new XmlDocument();
                backup.LoadXml("<Backup />");
                Assert.True(list.Append(backup));                            // as the backup wizard saves it
                backup.SelectSingleNode("//Item[@ID='3']").Attributes["ID"].Value = "9999";   // an item of another transmitter version

                var opened = new WSD9ItemList(null);
                Assert.True(opened.Open(b.Transmitters, backup));
                Assert.Equal(new[] { 59, 47 }, opened.Select(e => e.Item.ItemID));
            }
        }

        [Fact]
        public void MasstrackAppendsRecordsAndReadsThemBack()
        {
            using (var b = new RealBrivaNo())
            {
                var list = b.Txm.Masstrack;                                   // built by BrivaNo from its Masstrack items
                foreach (var element in list)
                {
                    Assert.Equal(Ok, b.Access(element.Item)?.Result);
                    if (element.Item.MasstrackType != WSD9Item.MasstrackTypeEnum.Variable) continue;
                    element.Statistics.Add(1);
                    element.Statistics.Add(3);
                    element.Statistics.Finish();
                }
                var masstrack = new WSD9Masstrack(b.Transmitters, list);
                Assert.True(masstrack.AppendNewRecord(list));
                Assert.True(masstrack.AppendNewRecord(list));
                string file = b.Dir.File("run.mtcx");
                Assert.True(masstrack.SaveAs(file), masstrack.Error?.Message);

                var opened = new WSD9Masstrack(b.Transmitters, new WSD9ItemList(null));
                Assert.True(opened.Open(file), opened.Error?.Message);
                Assert.Equal(list.Select(e => e.Item.ItemID), opened.ItemList.Select(e => e.Item.ItemID));
                Assert.Equal(2, opened.Records.Count);
                var record = opened.Records[1];
                Assert.Equal("654321", record.Parameters[opened.ItemList.GetElement(6, b.Txm).Index].Value);
                Assert.Equal(2, record.Parameters[opened.ItemList.GetElement(59, b.Txm).Index].Average);
                Assert.Equal("MF654321", b.Txm.CreateMasstrackFileName(opened, record));
            }
        }

        [Fact]
        public void HistorianRecordsItemWritesWithTheSerialNumbersAndSavesThem()
        {
            using (var b = new RealBrivaNo())
            {
                var settings = new WSD9Settings(Path.Combine(WSD9Utility.WinSD9_CONFIGDIR, "winsd9.xml")) { AppFolderHistorian = b.Dir.Path };
                var historian = new WSD9Historian(settings, null);
                b.Txm.Protocols.Active.OnReceived += (s, e) => historian.SaveItem(e);   // as the explorer does
                var maxFlow = b.Item(47);                                     // Historian="1"
                Assert.Equal(Ok, b.Access(maxFlow)?.Result);                  // a read is not recorded
                var second = b.Transmitters.CreateInstance("BrivaNo.BrivaNo");
                Assert.True(second.Load(), second.ErrorText);
                second.ComServer = b.Transmitters.ComServer; second.ComAddress = 2; b.Transmitters.Add(second);
                second.Protocols.Active.OnReceived += (s, e) => historian.SaveItem(e);
                Assert.True(second.SetItemValue("1200", second.Items.GetItem(47), 0));
                Assert.True(second.WriteTxm(second.Items.GetItem(47), null, true));   // answered while the first one's serial numbers are read
                Assert.True(b.Txm.SetItemValue("1200", maxFlow, 0));
                Assert.Equal(Ok, b.Access(maxFlow, write: true)?.Result);
                Assert.True(b.Txm.SetItemValue("2", b.Item(1), 0));
                Assert.Equal(Ok, b.Access(b.Item(1), write: true)?.Result);   // not a historian item
                Ui.Until(() => historian.HistorianDocument.DocumentElement.HasChildNodes && b.Transmitters.ComServer.CommandFIFO.Count == 0);
                Assert.True(historian.Save(), historian.Error?.Message);
                Assert.True(historian.Save(), historian.Error?.Message);      // a second save adds no copies

                var saved = new XmlDocument();
                saved.Load(historian.HistorianFileName);
                var entries = saved.SelectNodes("Historian/Entry").Cast<XmlNode>();
                Assert.Equal(new[] { "1", "2" }, entries.Select(entry => entry.Attributes["CA"].Value));
                Assert.All(entries, entry =>
                {
                    Assert.Equal("47", entry.SelectSingleNode("Item/@ID").Value);
                    Assert.Equal("0.3333333", entry.SelectSingleNode("Item/Variables/Variable").InnerText);   // 1200 kg/h in kg/s
                    Assert.Equal("654321", entry.Attributes["SN"].Value);    // serial numbers are read first
                    Assert.Equal("123456", entry.Attributes["SE"].Value);
                });
            }
        }

        [Fact]
        public void AsyncComInSimulationAnswersQueuedReadsInOrderAndCallsBack()
        {
            using (var b = new RealBrivaNo())
            {
                var com = b.Transmitters.ComServer;
                var protocol = b.Txm.Protocols.Active;
                var events = new List<string>();
                protocol.OnSending += (s, e) => events.Add("sending " + e.Entry.Item.ItemID);
                protocol.OnReceived += (s, e) => events.Add("received " + e.Entry.Item.ItemID);
                var answers = new List<WSD9AsyncCom.WSD9AsyncCommEventArgs>();
                Assert.True(protocol.ReadTxm(b.Txm, b.Item(29), (s, e) => answers.Add(e)));
                Assert.True(protocol.ReadTxm(b.Txm, b.Item(3), (s, e) => answers.Add(e)));
                Assert.Equal(2, com.CommandFIFO.Count);
                var other = b.Transmitters.CreateInstance("BrivaNo.BrivaNo"); other.Index = b.Txm.Index + 1;
                Assert.Equal(2, com.Remove(other, b.Item(29)));               // another transmitter's withdrawal keeps these
                Ui.Until(() => answers.Count == 2);

                Assert.Equal(new[] { 29, 3 }, answers.Select(a => a.Entry.Item.ItemID));
                Assert.All(answers, a => Assert.Equal(Ok, a.Result));
                Assert.Equal(new[] { "sending 29", "received 29", "sending 3", "received 3" }, events);
                Assert.Equal(0.05f, b.Item(29).Variables[0].Value);
                Assert.False(b.Item(29).Dirty);
                Assert.True(b.Txm.Connected);
                Assert.Equal(0, com.Execute(new WSD9ComHistoryEntry(), WSD9AsyncCom.ModeEnum.SyrinexMassMeter));   // nothing to send: refused
            }
        }
    }
}
