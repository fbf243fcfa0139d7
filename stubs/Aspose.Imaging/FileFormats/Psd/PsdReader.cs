/*
 * Part of the Aspose.Imaging stand-in: reads a Photoshop document (PSD, version 1, 8 bits a
 * channel, RGB or grayscale) following Adobe's published file format: the header, then the layer
 * records and each layer's channels (raw, PackBits, or zlib with or without prediction). Layer
 * masks are skipped; a layer's name is its Unicode name where the file has one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using Aspose.Imaging.CoreExceptions.ImageFormats;
using Aspose.Imaging.FileFormats.Psd.Layers;

namespace Aspose.Imaging.FileFormats.Psd
{
    public class PsdReader
    {
        private const ushort GrayscaleMode = 1;
        private const ushort RgbMode = 3;
        private const short AlphaChannel = -1;

        private readonly BinaryReader _reader;
        private ushort _colorMode;

        private PsdReader(Stream stream)
        {
            _reader = new BinaryReader(stream);
        }

        public static PsdImage Read(Stream stream)
        {
            try
            {
                return new PsdReader(stream).ReadImage();
            }
            catch (EndOfStreamException e)
            {
                throw new PsdImageException("The PSD file ends early: " + e.Message);
            }
        }

        private class LayerRecord
        {
            public int Top, Left, Bottom, Right;
            public short[] ChannelIds;
            public uint[] ChannelLengths;
            public byte Opacity;
            public string Name;
        }

        private PsdImage ReadImage()
        {
            if (ReadAscii(4) != "8BPS") throw new PsdImageException("The file is not a PSD image");
            if (ReadUInt16() != 1) throw new PsdImageException("Only PSD version 1 files are read");
            Skip(6);
            // The channel count, height and width of the merged image, which isn't read.
            Skip(10);
            var depth = ReadUInt16();
            _colorMode = ReadUInt16();
            if (depth != 8) throw new PsdImageException($"{depth} bits a channel are not read");
            if (_colorMode != RgbMode && _colorMode != GrayscaleMode) throw new PsdImageException($"Colour mode {_colorMode} is not read");

            Skip(ReadUInt32());
            Skip(ReadUInt32());

            var layers = new List<Layer>();
            if (ReadUInt32() > 0 && ReadUInt32() > 0)
            {
                // A negative count says that the first alpha channel is the merged transparency.
                var count = Math.Abs((int) ReadInt16());
                var records = new List<LayerRecord>();
                for (var i = 0; i < count; i++)
                {
                    records.Add(ReadLayerRecord());
                }
                foreach (var record in records)
                {
                    layers.Add(ReadLayerPixels(record));
                }
            }
            return new PsdImage(layers.ToArray());
        }

        private LayerRecord ReadLayerRecord()
        {
            var record = new LayerRecord
            {
                Top = ReadInt32(),
                Left = ReadInt32(),
                Bottom = ReadInt32(),
                Right = ReadInt32()
            };
            var channels = ReadUInt16();
            record.ChannelIds = new short[channels];
            record.ChannelLengths = new uint[channels];
            for (var i = 0; i < channels; i++)
            {
                record.ChannelIds[i] = ReadInt16();
                record.ChannelLengths[i] = ReadUInt32();
            }
            if (ReadAscii(4) != "8BIM") throw new PsdImageException("A layer record has no blend mode signature");
            ReadAscii(4);
            record.Opacity = _reader.ReadByte();
            Skip(3);

            var extraLength = ReadUInt32();
            var extraEnd = _reader.BaseStream.Position + extraLength;
            Skip(ReadUInt32());
            Skip(ReadUInt32());
            var nameLength = _reader.ReadByte();
            record.Name = Encoding.GetEncoding(28591).GetString(_reader.ReadBytes(nameLength));
            // The name is padded so that it and its length byte take a multiple of four bytes.
            Skip((4 - (nameLength + 1) % 4) % 4);

            while (_reader.BaseStream.Position + 12 <= extraEnd)
            {
                var signature = ReadAscii(4);
                if (signature != "8BIM" && signature != "8B64") break;
                var key = ReadAscii(4);
                var length = ReadUInt32();
                var next = _reader.BaseStream.Position + length;
                if (key == "luni")
                {
                    var characters = (int) ReadUInt32();
                    record.Name = Encoding.BigEndianUnicode.GetString(_reader.ReadBytes(characters * 2)).TrimEnd('\0');
                }
                _reader.BaseStream.Position = next;
            }
            _reader.BaseStream.Position = extraEnd;
            return record;
        }

        private Layer ReadLayerPixels(LayerRecord record)
        {
            var width = Math.Max(0, record.Right - record.Left);
            var height = Math.Max(0, record.Bottom - record.Top);
            var rgba = new byte[width * height * 4];
            for (var i = 3; i < rgba.Length; i += 4)
            {
                rgba[i] = 255;
            }

            for (var channel = 0; channel < record.ChannelIds.Length; channel++)
            {
                var start = _reader.BaseStream.Position;
                var id = record.ChannelIds[channel];
                var targets = ChannelTargets(id);
                if (targets.Length > 0 && width > 0 && height > 0 && record.ChannelLengths[channel] >= 2)
                {
                    var values = ReadChannel(width, height, (int) record.ChannelLengths[channel] - 2);
                    foreach (var target in targets)
                    {
                        for (var i = 0; i < values.Length; i++)
                        {
                            rgba[i * 4 + target] = values[i];
                        }
                    }
                }
                _reader.BaseStream.Position = start + record.ChannelLengths[channel];
            }
            return new Layer(record.Name, record.Left, record.Top, width, height, record.Opacity, rgba);
        }

        // The RGBA bytes that a channel fills: a grayscale channel fills red, green and blue.
        private int[] ChannelTargets(short id)
        {
            if (id == AlphaChannel) return new[] { 3 };
            if (_colorMode == GrayscaleMode) return id == 0 ? new[] { 0, 1, 2 } : new int[0];
            return id >= 0 && id <= 2 ? new int[] { id } : new int[0];
        }

        private byte[] ReadChannel(int width, int height, int dataLength)
        {
            var compression = ReadUInt16();
            switch (compression)
            {
                case 0:
                    return _reader.ReadBytes(width * height);
                case 1:
                    return ReadPackBits(width, height);
                case 2:
                case 3:
                {
                    var values = Inflate(_reader.ReadBytes(dataLength), width * height);
                    if (compression == 3)
                    {
                        for (var y = 0; y < height; y++)
                        {
                            for (var x = 1; x < width; x++)
                            {
                                values[y * width + x] += values[y * width + x - 1];
                            }
                        }
                    }
                    return values;
                }
                default:
                    throw new PsdImageException($"Channel compression {compression} is not read");
            }
        }

        private byte[] ReadPackBits(int width, int height)
        {
            var rowLengths = new int[height];
            for (var y = 0; y < height; y++)
            {
                rowLengths[y] = ReadUInt16();
            }
            var values = new byte[width * height];
            for (var y = 0; y < height; y++)
            {
                var row = _reader.ReadBytes(rowLengths[y]);
                var target = y * width;
                var rowEnd = target + width;
                var i = 0;
                while (i < row.Length && target < rowEnd)
                {
                    var header = (sbyte) row[i++];
                    if (header >= 0)
                    {
                        for (var n = 0; n <= header && i < row.Length && target < rowEnd; n++)
                        {
                            values[target++] = row[i++];
                        }
                    }
                    else if (header != -128 && i < row.Length)
                    {
                        var value = row[i++];
                        for (var n = 0; n < 1 - header && target < rowEnd; n++)
                        {
                            values[target++] = value;
                        }
                    }
                }
            }
            return values;
        }

        private static byte[] Inflate(byte[] zlibData, int size)
        {
            var values = new byte[size];
            // A zlib stream: two header bytes, then deflate data.
            using (var deflate = new DeflateStream(new MemoryStream(zlibData, 2, zlibData.Length - 2), CompressionMode.Decompress))
            {
                var read = 0;
                while (read < size)
                {
                    var count = deflate.Read(values, read, size - read);
                    if (count == 0) break;
                    read += count;
                }
            }
            return values;
        }

        private void Skip(long count)
        {
            _reader.BaseStream.Seek(count, SeekOrigin.Current);
        }

        private string ReadAscii(int count)
        {
            return Encoding.ASCII.GetString(_reader.ReadBytes(count));
        }

        private byte[] ReadBigEndian(int count)
        {
            var bytes = _reader.ReadBytes(count);
            if (bytes.Length < count) throw new EndOfStreamException();
            if (BitConverter.IsLittleEndian) Array.Reverse(bytes);
            return bytes;
        }

        private ushort ReadUInt16() => BitConverter.ToUInt16(ReadBigEndian(2), 0);

        private short ReadInt16() => BitConverter.ToInt16(ReadBigEndian(2), 0);

        private uint ReadUInt32() => BitConverter.ToUInt32(ReadBigEndian(4), 0);

        private int ReadInt32() => BitConverter.ToInt32(ReadBigEndian(4), 0);
    }
}
