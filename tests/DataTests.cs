/*
 * Round-trips Data through Data.Serialize and Data.Deserialize, then rebuilds it with the
 * Data(object) constructor, which takes over whatever object the stream held. One test writes a
 * Data_v100 under the assembly and type name of an older build, so Deserialize must map that name
 * back to Data_v100. Another test expects Deserialize to throw SerializationException for a type
 * it does not allow.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using Xunit;

namespace PrisaTix.Tests
{
    public class DataTests
    {
        [Fact]
        public void SavedDataIsReadBackWithItsValues()
        {
            Data data = new Data();
            data.SMIAddressID[3] = 0x12345678;
            data.SMIRatioValue[3] = 528;
            data.SMITextCustomer[3] = "Kitchen";
            data.SMISwap = -2;
            data.SMIOutputSwitch[1] = true;

            // Deserialize returns a plain object; the Data(object) constructor turns it into a
            // Data, so the asserts below need both steps.
            object read = Data.Deserialize(Data.Serialize(data));
            Data copy = new Data(read);

            Assert.IsType<Data>(read);
            Assert.Equal(0x12345678, copy.SMIAddressID[3]);
            Assert.Equal(528, copy.SMIRatioValue[3]);
            Assert.Equal("Kitchen", copy.SMITextCustomer[3]);
            Assert.Equal(-2, copy.SMISwap);
            Assert.Equal(true, copy.SMIOutputSwitch[1]);
            // Elements left unset stay null after the round trip, as every element of a new bool?
            // array starts.
            Assert.Null(copy.SMIOutputSwitch[0]);
        }

        /// <summary>
        /// Writes a Data_v100 as an assembly of version 1.1.0.0 wrote its PrisaTix.Data.
        /// </summary>
        private sealed class Version110Binder : SerializationBinder
        {
            /// <summary>
            /// Both names start as null, which lets BinaryFormatter keep its default names for any
            /// other type; only Data_v100 itself is renamed.
            /// </summary>
            public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                assemblyName = null;
                typeName = null;
                if (serializedType == typeof(Data_v100))
                {
                    assemblyName = "ValtaRa-Tool_MCU-MODULAR, Version=1.1.0.0, Culture=neutral, PublicKeyToken=null";
                    typeName = "PrisaTix.Data";
                }
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // This binder is only used for writing, and the stream is read back by
                // Data.Deserialize, so this test never asks it to bind a type.
                throw new NotSupportedException();
            }
        }

        [Fact]
        public void DataOfVersion110IsReadAsDataV100AndTakenOver()
        {
            Data_v100 old = new Data_v100
            {
                SMIAddressAddress = new sbyte[16],
                SMIAddressConnected = new sbyte[16],
                SMIAddressOutput = new sbyte[16],
                SMIAddressOutputResult = new sbyte[16],
                SMIAddressManufacturer = new sbyte[16],
                SMIAddressType = new sbyte[16],
                SMIAddressID = new long[16],
                SMITextCustomer = new string[16],
                SMITextIntegrator = new string[16],
                SMIConflict = 1,
                SMIAutoaddress = -1,
                SMIOutputdetection = 1,
                SMIOutputSwitch = new bool?[4]
            };
            old.SMIAddressAddress[5] = 9;
            old.SMIAddressID[5] = -1;
            old.SMITextIntegrator[5] = "Hall";
            old.SMIOutputSwitch[2] = false;

            byte[] stream;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                new BinaryFormatter { Binder = new Version110Binder() }.Serialize(memoryStream, old);
                stream = memoryStream.ToArray();
            }

            // Deserialize must resolve the older assembly and type name to Data_v100, not to the
            // current Data; the IsType assert below checks that mapping.
            object read = Data.Deserialize(stream);
            Data data = new Data(read);

            Assert.IsType<Data_v100>(read);
            Assert.Equal(9, data.SMIAddressAddress[5]);
            Assert.Equal(-1, data.SMIAddressID[5]);
            Assert.Equal("Hall", data.SMITextIntegrator[5]);
            Assert.Equal(-1, data.SMIAutoaddress);
            Assert.Equal(false, data.SMIOutputSwitch[2]);
            // Data_v100 has no ratio: it keeps the value a new Data starts with.
            Assert.Equal(255, data.SMIRatioStep[5]);
        }

        [Fact]
        public void BinderRefusesATypeItDoesNotAllow()
        {
            // Data's own writer produces a well-formed stream, so the expected throw comes from
            // the type check on reading, not from a broken stream.
            byte[] stream = Data.Serialize(new Settings());

            Assert.Throws<SerializationException>(() => Data.Deserialize(stream));
        }
    }
}
