/*
 * Shared delegate types whose names give the return type, then the parameter type;
 * clock_frequency_delegate also returns a double.
 */
namespace TALRELIO
{
    public delegate double Double_Void_Delegate();
    public delegate void Void_Double_Delegate(double x);
    public delegate ulong UInt64_Void_Delegate();
    public delegate void Void_String_Delegate(string x);
    public delegate void Void_UInt32_Delegate(uint x);
    public delegate void Void_Void_Delegate();
    public delegate double clock_frequency_delegate();
}
