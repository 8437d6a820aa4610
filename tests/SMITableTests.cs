/*
 * Builds SMITable both without parameters and from parameter rows plus a Data. The tests check
 * that each channel reads Data at the address its parameter holds, writes a new address back to
 * that parameter, and raises change events. They also check that the channel stops reacting to
 * parameter changes once the table is disposed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Knx.Ets.Sdk.Product;
using Knx.Ets.Sdk.Project;

using Xunit;

namespace PrisaTix.Tests
{
    public class SMITableTests
    {
        [Fact]
        public void OfflineChannelReadsItsOwnAddress()
        {
            SMITable table = new SMITable();

            for (int i = 0; i < 16; i++)
            {
                // Without parameters, each channel's address is its own index, 0 to 15.
                Assert.Equal(i, table.channel[i].Address);
            }
        }

        private static ObservableCollection<IParameter> Rows(string name, object value)
        {
            ObservableCollection<IParameter> rows = new ObservableCollection<IParameter>();
            for (int i = 0; i < 16; i++)
            {
                // The rows are named K1 to K16 followed by the suffix, one per channel, and all
                // hold the same value.
                rows.Add(new ParameterValue { Parameter = new ParameterInstanceRef { ParameterRef = new ParameterRef { Name = "K" + (i + 1) + name }, Value = value } });
            }
            return rows;
        }

        [Fact]
        public void ChannelReadsTheRowsAtItsAddressAndWritesItsParameter()
        {
            Data data = new Data();
            for (int i = 0; i < 16; i++)
            {
                data.SMIAddressManufacturer[i] = (sbyte)i;
                data.SMIRatioValue[i] = (ushort)(100 + i);
                data.SMITextCustomer[i] = "C" + i;
            }
            ObservableCollection<IParameter> addresses = Rows("_Ausgang_SMI_Adresse", 5);
            SMITable table = new SMITable(addresses, Rows("_Ausgang_SMI_ID", 0u), Rows("_Ausgang", 1), data);
            SMITableChannelRow channel = table.channel[0];

            // Channel 0's address parameter holds 5, so its fields come from index 5 of Data:
            // manufacturer 5, ratio 100 + 5 = 105, text C5.
            Assert.Equal(5, channel.Manufacturer);
            Assert.Equal(105, channel.Ratio);
            Assert.Equal("C5", channel.TextCustomer);

            List<string> changed = new List<string>();
            channel.PropertyChanged += (sender, args) => changed.Add(args.PropertyName);
            channel.Address = 7;

            Assert.Equal(7, addresses[0].Parameter.Value);
            Assert.Contains("Address", changed);
            Assert.Contains("Manufacturer", changed);
            Assert.Equal(7, channel.Manufacturer);

            changed.Clear();
            table.Dispose();
            // After Dispose the table no longer handles the parameter's PropertyChanged, so this
            // change raises no event on the channel.
            addresses[0].Parameter.Value = 3;

            Assert.Empty(changed);
        }
    }
}
