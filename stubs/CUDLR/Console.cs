// Stand-in for CUDLR's remote Console (outside package): log lines are printed instead of served to a browser.
using UnityEngine;

namespace CUDLR
{
    public class Console
    {
        public static void Log(string str)
        {
            Debug.Log(str);
        }
    }
}
