/*
 * Paper-size helpers; GetRound rounds to four decimal places with Math.Round's default
 * round-half-to-even rule.
 */
using System;

namespace BillTemplateTools.HelpLib
{
    public class PaperRawKindComputer
    {
        public static int GetRawKind(float width, float height)
        {
            return -1;
        }
        
        public static double GetRound(double d)
        {
            //保留小数点后四位
            return Math.Round(d, 4);
        }
    }
}
