// Stand-in for the maker's Nordeno library, which can't be had.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;

namespace Nordeno.Reflection
{
    /// <summary>
    ///   Reads the kind and the exported names of a PE image file.
    /// </summary>
    public sealed class PEImageAnalyzer
    {
        /// <exception cref="BadImageFormatException">The file is not a PE image.</exception>
        public PEImageAnalyzer(string path)
        {
            using (var reader = new PEReader(File.OpenRead(path)))
            {
                PEHeaders headers = reader.PEHeaders;
                bool isPE32Plus = headers.PEHeader.Magic == PEMagic.PE32Plus;
                if (headers.CorHeader == null)
                {
                    PEKinds = isPE32Plus ? PortableExecutableKinds.PE32Plus : PortableExecutableKinds.Unmanaged32Bit;
                }
                else
                {
                    CorFlags flags = headers.CorHeader.Flags;
                    if (flags.HasFlag(CorFlags.ILOnly))
                    {
                        PEKinds |= PortableExecutableKinds.ILOnly;
                    }
                    if (flags.HasFlag(CorFlags.Requires32Bit))
                    {
                        PEKinds |= PortableExecutableKinds.Required32Bit;
                    }
                    if (isPE32Plus)
                    {
                        PEKinds |= PortableExecutableKinds.PE32Plus;
                    }
                }
                Exports = ReadExports(reader, headers.PEHeader.ExportTableDirectory);
            }
        }

        public PortableExecutableKinds PEKinds { get; }

        public IReadOnlyList<string> Exports { get; }

        private static string[] ReadExports(PEReader reader, DirectoryEntry exportTable)
        {
            if (exportTable.Size == 0)
            {
                return Array.Empty<string>();
            }
            // The export directory holds NumberOfNames at offset 24 and AddressOfNames at offset 32.
            BlobReader directory = reader.GetSectionData(exportTable.RelativeVirtualAddress).GetReader();
            directory.Offset = 24;
            var names = new string[directory.ReadInt32()];
            directory.Offset = 32;
            BlobReader nameAddresses = reader.GetSectionData(directory.ReadInt32()).GetReader();
            for (int i = 0; i < names.Length; i++)
            {
                BlobReader name = reader.GetSectionData(nameAddresses.ReadInt32()).GetReader();
                names[i] = name.ReadUTF8(name.IndexOf(0));
            }
            return names;
        }
    }
}
