/*
 * Rebuilds packets from a byte stream sent by a CPR manikin and raises each decoded result through
 * the Parsed event. Parse adds incoming bytes to a shared queue and drops bytes until a 160 or 161
 * header byte is at the front. That byte then selects ParceGroup or ParceSingle. Both split the
 * queue into 6-byte packets and keep only those whose ComputeChecksum8 is zero. They pass four
 * reordered data bytes to a factory built from the configured compression, ventilation and noise
 * settings. Bytes short of a full packet stay queued for the next Parse call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlaria.Medicine.Core.Configuration;
using Lanlaria.Medicine.Core.Extensions;
using Lanlaria.Medicine.Domain.Cpr;

namespace Lanlaria.Medicine.Core.Cpr
{
    public class ManekenDataParser
    {
        public event Action<IReadOnlyCollection<ManekenData>> Parsed;
        /// <summary>
        /// Packet length is 2 + 4 * 1 = 6 bytes: byte 0 is the header and bytes 1 to 4 carry the
        /// data.
        /// </summary>
        private const int ManekenCount = 1;
        private const int BytesPerManeken = 4;

        private readonly CprModuleConfiguration configuration = CprModuleConfiguration.GetInstance();
        /// <summary>
        /// The queue persists across Parse calls, so a packet split over several reads is joined
        /// here.
        /// </summary>
        private readonly Queue<byte> buffer = new Queue<byte>();
        private readonly int[] startedBytes = { 160, 161 };
        private readonly Dictionary<byte, Action> parsersActions;
        private ManekenDataFactory manekenDataFactory = null;
        private Func<byte[], ManekenData> dataCreatingFunc;

        public ManekenDataParser()
        {
            CreateDataFactory();
            
            parsersActions = new Dictionary<byte, Action>
            {
                {160, ParceGroup},
                {161, ParceSingle}
            };
        }

        public void Parse(byte[] bytes)
        { 
            var count = PrepareBuffer(bytes);

            if (count != 0)
            {
                // PrepareBuffer leaves a 160 or 161 at the front whenever bytes remain, so this
                // lookup always finds a handler.
                parsersActions[buffer.Peek()].Invoke();
            }
        }

        private int PrepareBuffer(byte[] bytes)
        {
            bytes.ToList().ForEach(b => buffer.Enqueue(b));

            // Leading bytes are dropped until a header byte appears; if none appears, the queue
            // ends empty and nothing is parsed.
            while (buffer.Count != 0 && !startedBytes.Any(b => b.Equals(buffer.Peek())))
            {
                buffer.Dequeue();
            }

            return buffer.Count;
        }

        private void CreateDataFactory()
        {
            manekenDataFactory = new ManekenDataFactory(configuration.CompressionCoef, 
                configuration.VentilationCoef, configuration.CompressionNoise);
            dataCreatingFunc =  manekenDataFactory.CreateData;
        }

        private void ParceSingle()
        {
            var chunkLength = 2 + BytesPerManeken * ManekenCount;

            
            // Chunks are cut at a fixed 6-byte step without checking the first byte of later
            // chunks. A chunk that fails the checksum is still removed from the queue.
            while (buffer.Count >= chunkLength)
            {
                var packet = new byte[chunkLength];

                for (var i = 0; i < chunkLength; i++)
                {
                    packet[i] = buffer.Dequeue();
                }

                if (packet.ComputeChecksum8() == 0x00)
                {
                    // The last two data bytes are swapped: for [161, a, b, c, d, s] the factory
                    // receives [a, b, d, c].
                    var manekenData = dataCreatingFunc(new byte[]
                    {
                        packet[1], packet[2], packet[4], packet[3]
                    });
                    var manekenDataCollection = new List<ManekenData>(1);
                    // The list always gets six entries, with the decoded data at index Id - 1 and
                    // zeroed data stamped with the current time in every other slot. An Id outside
                    // 1 to 6 gives six zeroed entries.
                    for (int i = 1; i <= 6; i++)
                    {
                        if (i == manekenData.Id)
                        {
                            manekenDataCollection.Add(manekenData);
                        }
                        else
                        {
                            manekenDataCollection.Add(ManekenDataFactory.CreateDirectData(0, 0, false, 0, DateTime.Now));
                        }
                    }
                    Parsed?.Invoke(manekenDataCollection);

                }
            }
        }

        private void ParceGroup()
        {
            var chunkLength = 2 + BytesPerManeken * ManekenCount;

            while (buffer.Count >= chunkLength)
            {
                var packet = new byte[chunkLength];

                for (var i = 0; i < chunkLength; i++)
                {
                    packet[i] = buffer.Dequeue();
                }

                if (packet.ComputeChecksum8() == 0x00)
                {
                    var manekenDataCollection = new List<ManekenData>(1); 
                    // With BytesPerManeken at 4, the loop runs only for i = 1. Each packet
                    // therefore yields one entry with the same byte swap as ParceSingle.
                    for (int i = 1; i < 4; i+=BytesPerManeken)
                    {
                        manekenDataCollection.Add(dataCreatingFunc(new byte[]
                        {
                            packet[i], packet[1+i], packet[3+i], packet[2+i]
                        }));
                    }
                    Parsed?.Invoke(manekenDataCollection);
                }
            }
        }
    }
}
