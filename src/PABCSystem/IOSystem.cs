/*
 * Console-style I/O contract: peek and single-symbol reads, typed reads into ref parameters for
 * the numeric, char, string, bool and BigInteger types, line and lexeme reads, and writes of
 * objects, raw pointers or a bare line break.
 */
namespace PABCSystem
{
    public interface IOSystem
    {
        int peek();
        char read_symbol();
        void read(ref int x);
        void read(ref double x);
        void read(ref char x);
        void read(ref string x);
        void read(ref byte x);
        void read(ref sbyte x);
        void read(ref short x);
        void read(ref ushort x);
        void read(ref uint x);
        void read(ref long x);
        void read(ref ulong x);
        void read(ref float x);
        void read(ref bool x);
        void read(ref System.Numerics.BigInteger x);
        void readln();
        string ReadLine();
        string ReadLexem();
        void write(object obj);
        unsafe void write(void* p);
        void writeln();
    }
}
