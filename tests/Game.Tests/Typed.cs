using System.Linq;
using System.Text.RegularExpressions;
using Billing;
using Xunit;

namespace Game.Tests
{
    static class Typed
    {
        // Runs typed commands as the program does; each must print nothing (no error, no unknown path).
        public static void Do(params string[] lines)
        {
            foreach (string line in lines)
                Assert.Equal("", Shell.Run(line));
        }

        // Runs typed commands with billing answering paid, and unpaid again after them.
        public static void Paid(params string[] lines)
        {
            BillingSdk.AnswerPaid = true;
            try { Do(lines); }
            finally { BillingSdk.AnswerPaid = false; }
        }

        // The number drawn with digit sprites under path.
        public static string Number(string path)
        {
            return string.Concat(Regex.Matches(Shell.Show(), "image  " + Regex.Escape(path) + @"\d sprite=num_\w+_(\d)").Select(m => m.Groups[1].Value));
        }
    }
}
