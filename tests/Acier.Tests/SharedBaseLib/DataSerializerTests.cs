using System;
using System.IO;
using System.Runtime.CompilerServices;
using SharedBaseLib.Core;
using SharedBaseLib.Serialization;
using UnityEngine;
using Xunit;

namespace Acier.Tests.SharedBaseLib
{
    public class DataSerializerTests
    {
        [Flags]
        public enum ELayer { None = 0, Ground = 1, Roof = 2, Wall = 4 }

        public class Part : DataSerializableBase
        {
            public string Name;
            public float Weight;

            protected override void SerializeInternal(DataSerializerBase _s, object _customData = null)
            {
                Name = _s.SerializeString("Name", Name);
                Weight = _s.SerializeFloat("Weight", Weight);
            }
        }

        public class Thing : DataSerializableBase
        {
            public int Id;
            public ulong Size;
            public bool Active;
            public ELayer Layers;
            public Vector3 Position;
            public Color Tint;
            public BBList<Part> Parts = new BBList<Part>();
            public int[] Codes;

            protected override void SerializeInternal(DataSerializerBase _s, object _customData = null)
            {
                Id = _s.SerializeInt32("Id", Id);
                Size = _s.SerializeUInt64("Size", Size);
                Active = _s.SerializeBool("Active", Active);
                Layers = (ELayer)_s.SerializeEnum("Layers", typeof(ELayer), (int)Layers);
                Position = _s.SerializeVector3("Position", Position);
                Tint = _s.SerializeColor("Tint", Tint);
                Parts = _s.SerializeList("Parts", Parts);
                Codes = _s.SerializeArrayGeneric("Codes", Codes);
            }
        }

        private static Thing RoundTrip(Func<Stream, EMode, DataSerializerBase> _create, Thing _original)
        {
            var output = new MemoryStream();
            using (var s = _create(output, EMode.EMode_Write))
                _original.Serialize("Thing", s);
            var read = new Thing();
            using (var s = _create(new MemoryStream(output.ToArray()), EMode.EMode_Read))
                read.Serialize("Thing", s);
            return read;
        }

        [Theory]
        [InlineData("binary")]
        [InlineData("xml")]
        public void WritesAnObjectAndReadsItBack(string _format)
        {
            var original = new Thing
            {
                Id = -42,
                Size = 1UL << 40,
                Active = true,
                Layers = ELayer.Ground | ELayer.Wall,
                Position = new Vector3(1.5f, -2f, 3.25f),
                Tint = new Color(0.25f, 0.5f, 0.75f, 1f),
                Codes = new[] { 7, 0, -3 },
            };
            original.Parts.Add(new Part { Name = "blade", Weight = 1.25f });
            original.Parts.Add(new Part { Name = "hilt", Weight = 0.5f });

            Thing read = _format == "binary"
                ? RoundTrip((st, m) => new DataBinarySerializer(st, m), original)
                : RoundTrip((st, m) => new DataXmlSerializer(st, m), original);

            Assert.Equal(original.Id, read.Id);
            Assert.Equal(original.Size, read.Size);
            Assert.True(read.Active);
            Assert.Equal(ELayer.Ground | ELayer.Wall, read.Layers);
            Assert.Equal(original.Position, read.Position);
            Assert.Equal(original.Tint, read.Tint);
            Assert.Equal(new[] { "blade", "hilt" }, read.Parts.ConvertAll(p => p.Name));
            Assert.Equal(0.5f, read.Parts[1].Weight);
            Assert.Equal(original.Codes, read.Codes);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void WriteWithoutDispose(Stream _output)
        {
            new Part { Name = "blade", Weight = 1.25f }.Serialize("Part", new DataXmlSerializer(_output, EMode.EMode_Write));
        }

        [Fact]
        public void AnXmlWriterLeftToTheCollectorWritesNothingFromTheFinalizer()
        {
            var output = new MemoryStream();
            WriteWithoutDispose(output);
            GC.Collect();
            GC.WaitForPendingFinalizers();

            Assert.Empty(output.ToArray());
        }
    }
}
