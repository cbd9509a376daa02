namespace TALRELIO
{
    using System.Collections.Generic;

    /// <summary>
    /// The commands of one function key, in file order.
    /// </summary>
    public class My_Fn : List<My_Event>
    {
    }
}
