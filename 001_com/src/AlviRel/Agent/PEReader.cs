using System;
using System.IO;


namespace AlviRel.Agent
{
    /// <summary>
    /// Reads just enough of a PE image to locate its CodeView debug record. Each header class
    /// consumes exactly its on-disk size, so the stream stays aligned on the next structure.
    /// </summary>
    sealed class PEReader : IDisposable
    {
        readonly BinaryReader br;
        readonly bool is32bit;
        readonly Section[] sections ;
        readonly UInt64 debugTableAddress;

        /// <summary>
        /// Always throws; any failed check ends the parse with a plain Exception.
        /// </summary>
        static void bad(string msg)
        {
            throw new Exception(msg);
        }

        PEReader()
        {
        }

        public PEReader(BinaryReader binaryReader)
        {
            br = binaryReader;
            //First read the dos header to get the address of the windows header
            DOSHeader dos = new DOSHeader(br);
            // The PE header starts at the offset stored in the DOS header, not at a fixed
            // position.
            br.BaseStream.Seek(dos.PEOffset, SeekOrigin.Begin);

            //Read the PE file header
            FileHeader fileh = new FileHeader(br);
            // Only the i386 machine type counts as 32-bit; every other machine is parsed as PE32+,
            // so its optional header must carry the 64-bit magic.
            is32bit = fileh.is32bit;
            // The whole optional header is read up front, so the stream ends exactly at the
            // section table whatever fields the parser skips.
            byte[] optHeader = br.ReadBytes(fileh.SizeOfOptionalHeader);

            OptionalHeader opt = null;
            using (MemoryStream ms = new MemoryStream(optHeader))
            {
                opt = new OptionalHeader(ms, is32bit);
            }

            debugTableAddress = opt.DebugAddress;

            // Must follow the optional header read directly, since section headers come next on
            // disk.
            sections = new Section[fileh.NumberOfSections];
            for (int i = 0; i < fileh.NumberOfSections; i++)
            {
                sections[i] = new Section(br);
            }
        }

        Section findSectionContaining(UInt64 addr)
        {
            foreach (Section s in sections)
            {
                // Bounds use SizeOfRawData, the on-disk length; the first match wins, and null
                // means no section holds the address.
                if (s.VirtualAddress <= addr && addr < s.VirtualAddress + s.SizeOfRawData)
                {
                    return s;
                }
            }

            return null;
        }

        public PDBInfo? GetDebugInfo()
        {
            UInt64 address = debugTableAddress;
            // A zero debug directory RVA means the image has no debug data.
            if (address == 0)
            {
                return null;
            }

            //convert the virtual address to a file offset
            Section sect = findSectionContaining(address);
            if (sect == null)
            {
                bad("can't find section for debug address: " + address);
                return null;
            }

            // RVA to file offset: RVA 0x2010 in a section at virtual 0x2000 with raw data at 0x600
            // gives 0x610.
            address -= sect.VirtualAddress;
            address += sect.PointerToRawData;


            br.BaseStream.Seek((long)address, SeekOrigin.Begin);

            DebugDirectory debugDir;
            //iterate over each debug director record until we get the PDB
            do
            {
                // Entries are read back to back. The table size is not consulted, so the scan ends
                // only at a CodeView entry or at one with SizeOfData 0, which returns null.
                debugDir = new DebugDirectory(br);
                if (debugDir.SizeOfData == 0)
                {
                    return null;
                }
            }
            while (debugDir.Type != DebugDirectory.IMAGE_DEBUG_TYPE_CODEVIEW);

            // PointerToRawData is already a file offset, so no section translation is needed.
            br.BaseStream.Seek((long)debugDir.PointerToRawData, SeekOrigin.Begin);
            // Record layout: "RSDS" (4), GUID (16), age (4), then the path. SizeOfData 64 leaves
            // 40 path bytes; below 24 the count goes negative and ReadBytes throws.
            int remaining  = (int)debugDir.SizeOfData;

            var RSDSBuffer = br.ReadBytes(4);
            remaining -= 4;
            if (RSDSBuffer[0] != Convert.ToByte('R')
             || RSDSBuffer[1] != Convert.ToByte('S')
             || RSDSBuffer[2] != Convert.ToByte('D')
             || RSDSBuffer[3] != Convert.ToByte('S'))
            {
                bad("couldn't find RSDS");
            }

            var GUIDBuffer = br.ReadBytes(16);
            remaining -= 16;
            UInt32 Age = br.ReadUInt32();
            remaining -= 4;
            var v = remaining;
            var NATBuffer = br.ReadBytes(v);
            // Strips the NUL terminator and any trailing padding.
            string Path = System.Text.Encoding.UTF8.GetString(NATBuffer, 0, NATBuffer.Length).Trim('\0');
            // Guid(byte[]) reads the first three fields little-endian as stored; ToString gives
            // the hyphenated 36-character form.
            var mygu = new Guid(GUIDBuffer);
            return new PDBInfo(mygu.ToString().ToLower(), Path);

        }

        public void Dispose()
        {
            // Disposing the BinaryReader also closes its stream unless it was created with
            // leaveOpen.
            br.Dispose();
        }

        class DOSHeader
        {
            public readonly UInt32 PEOffset;
            DOSHeader() { }

            public DOSHeader(BinaryReader br)
            {
                int byteCount = 0;

                //Check DOS Signature
                UInt16 DOSSignature = br.ReadUInt16();
                if (DOSSignature != IMAGE_DOS_SIGNATURE)
                {
                    bad("DOS Signature: " + DOSSignature);
                }
                byteCount += 2;

                //Seek to the offset containing the PE header
                //skip forward 58 bytes
                //http://msdn.microsoft.com/en-us/library/windows/desktop/ms680313(v=vs.85).aspx
                byteCount += 2;
                byteCount += 2;
                byteCount += 2;
                byteCount += 2;
                byteCount += 2;
                byteCount += 2;
                byteCount += 2;
                byteCount += 2;
                byteCount += 2;
                byteCount += 2;
                byteCount += 2;
                byteCount += 2;
                byteCount += 8;
                byteCount += 2;
                byteCount += 2;
                byteCount += 20;

                // The tally is 58; with the 2 signature bytes already read, this lands on offset
                // 60 (0x3C), where the PE header offset is stored.
                br.ReadBytes(byteCount);

                PEOffset = br.ReadUInt32();
            }
            const UInt16 IMAGE_DOS_SIGNATURE = 0x5A4D; //MZ
        }

        /// <summary>
        /// Consumes the 4-byte signature and the 20-byte COFF header, 24 bytes in all.
        /// </summary>
        class FileHeader
        {
            public readonly bool is32bit;
            public readonly UInt32 NumberOfSections;
            public readonly UInt16 SizeOfOptionalHeader;
            public readonly UInt16 Characteristics;

            FileHeader() { }

            public FileHeader(BinaryReader br)
            {
                int byteCount = 0;

                //check PE Header Signature
                UInt32 peHeaderSignature = br.ReadUInt32();
                if (peHeaderSignature != IMAGE_NT_SIGNATURE)
                {
                    bad("PE Header Signature: " + peHeaderSignature);
                }

                UInt16 ImageFile;
                ImageFile = br.ReadUInt16();
                if (ImageFile == IMAGE_FILE_MACHINE_I386)
                {
                    is32bit = true;
                }
                else
                {
                    is32bit = false;
                }

                // Two bytes on disk, although the field is UInt32.
                NumberOfSections = br.ReadUInt16();
                byteCount += 4; //Date time stamp
                byteCount += 4; //Symbol Table
                byteCount += 4; //Number of symbols
                
                // Skips time stamp, symbol table pointer and symbol count, 12 bytes.
                br.ReadBytes(byteCount);

                SizeOfOptionalHeader = br.ReadUInt16();
                Characteristics = br.ReadUInt16();
            }
            
            const UInt32 IMAGE_NT_SIGNATURE = 0x00004550; //"PE00" little endian
            const UInt16 IMAGE_FILE_MACHINE_I386 = 0x014c; //Intel 386
        }

        class OptionalHeader
        {
            public readonly UInt64 DebugAddress;
            
            OptionalHeader() { }

            public OptionalHeader(System.IO.MemoryStream ms, bool is32bit)
            {

                using (BinaryReader br = new BinaryReader(ms))
                {
                    int byteCount = 0;

                    UInt16 magic = br.ReadUInt16();
                    if (is32bit && magic != IMAGE_NT_OPTIONAL_HDR32_MAGIC)
                    {
                        bad("OptionalHeader 32bit magic: " + magic);
                    }
                    if (!is32bit && magic != IMAGE_NT_OPTIONAL_HDR64_MAGIC)
                    {
                        bad("OptionalHeader 64bit magic: " + magic);
                    }

                    // ImageBase and the stack and heap sizes are 8 bytes in PE32+; BaseOfData
                    // exists only in PE32.
                    int RVAToOffsetCorrection = is32bit ? 4 : 8;

                    byteCount += 1; //linker version number
                    byteCount += 1;
                    byteCount += 4; //Size of Code
                    byteCount += 4; //Size of initialized data
                    byteCount += 4; //Size of uninitialized data
                    byteCount += 4; //Address of entry point
                    byteCount += 4; //BaseOfCode
                    byteCount += is32bit ? 4 : 0; //Base of data
                    byteCount += RVAToOffsetCorrection; //Image Base
                    byteCount += 4; // Section Alignment
                    byteCount += 4; // File alignment

                    byteCount += 2; // major operating system version
                    byteCount += 2; // minor operating system version
                    byteCount += 2; // major image version
                    byteCount += 2; // minor image version
                    byteCount += 2; // major subsytem version
                    byteCount += 2; // minor subsytem version

                    byteCount += 4; // Reserved
                    byteCount += 4; // Size of Image
                    byteCount += 4; // Size of Headers
                    byteCount += 4; // Checksum
                    byteCount += 2; // Subsystem
                    byteCount += 2; // DLL Characteristics

                    byteCount += RVAToOffsetCorrection; // Size of stack reserve
                    byteCount += RVAToOffsetCorrection; // Size of stack commit
                    byteCount += RVAToOffsetCorrection; // Size of heap reserve
                    byteCount += RVAToOffsetCorrection; // Size of heap commit

                    byteCount += 4; // Loader Flags

                    // With the magic and the count below, the data directories start at offset 96
                    // in PE32 and 112 in PE32+.
                    br.ReadBytes(byteCount);
                    byteCount = 0;

                    //next 4 bytes are number of RVA/sizes, but we der reading the whole structure at once so skip it. 
                    br.ReadUInt32();

                    int singleEntrySize = 8; //4bytes for RVA and 4 bytes for size.

                    //Skip export table
                    byteCount += singleEntrySize;

                    //Skip import table
                    byteCount += singleEntrySize;

                    //Skip resource table
                    byteCount += singleEntrySize;

                    //Skip exception table
                    byteCount += singleEntrySize;

                    //Skip certificate table
                    byteCount += singleEntrySize;

                    //Skip base relocation table
                    byteCount += singleEntrySize;

                    // Skips six 8-byte directories, so the debug entry is the seventh, at offset
                    // 144 (PE32) or 160 (PE32+). The directory count is not checked; a shorter
                    // header throws EndOfStreamException.
                    br.ReadBytes(byteCount);
                    byteCount = 0;

                    // Only the RVA is kept; the directory size is not read.
                    DebugAddress = br.ReadUInt32();
                }

            }

            const UInt16 IMAGE_NT_OPTIONAL_HDR32_MAGIC = 0x10b;
            const UInt16 IMAGE_NT_OPTIONAL_HDR64_MAGIC = 0x20b;
        }


        /// <summary>
        /// Section headers are 40 bytes each; every byte must be consumed to keep the next one
        /// aligned.
        /// </summary>
        class Section
        {
            public readonly string Name;
            public readonly UInt64 VirtualAddress;
            public readonly UInt32 SizeOfRawData;
            public readonly UInt64 PointerToRawData;

            Section() { }

            public Section(BinaryReader br)
            {
                int byteCount = 0;

                byte[] nameBytes = br.ReadBytes(8);
                // Names are up to 8 bytes, NUL-padded when shorter.
                Name = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length).Trim('\0');

                //skip virtual size
                br.ReadUInt32();

                VirtualAddress = br.ReadUInt32();


                SizeOfRawData = br.ReadUInt32();
                PointerToRawData = br.ReadUInt32();


                //Skip rest of fields which usually have 0 for objs
                byteCount += 4; //rvs to linenumbers
                byteCount += 4; // number of line numbers
                byteCount += 2; // number of relocations
                byteCount += 2; // number of line numbers
                byteCount += 4; // characteristics

                br.ReadBytes(byteCount);
            }
        }


        /// <summary>
        /// Entries are 28 bytes each.
        /// </summary>
        class DebugDirectory
        {
            public readonly UInt32 Type;
            public readonly UInt32 SizeOfData;
            public readonly UInt64 PointerToRawData;
            public static UInt32 IMAGE_DEBUG_TYPE_CODEVIEW = 2;
            DebugDirectory() { }


            public DebugDirectory(BinaryReader br)
            {
                int byteCount = 0;

                //Skip characteristics
                byteCount += 4;

                //Skip Timestamp
                byteCount += 4;

                //Skip Major version and minor version
                byteCount += 2;
                byteCount += 2;

                br.ReadBytes(byteCount);
                byteCount = 0;

                Type = br.ReadUInt32();
                SizeOfData = br.ReadUInt32();

                //Skip Address of raw data which aren't set anyways
                br.ReadUInt32();

                PointerToRawData = br.ReadUInt32();
            }

        }

        internal struct PDBInfo
        {
            public readonly String guid;
            public readonly String path;

            public PDBInfo(String guid, String path)
            {
                this.guid = guid;
                this.path = path;
            }
        }


    }
}
