// Stand-in for the billing SDK: records each payment request and answers unpaid unless a test sets AnswerPaid.
using System;
using System.Collections.Generic;

namespace Billing
{
    public static class BillingSdk
    {
        public static bool AnswerPaid;
        public static readonly List<int> Requests = new List<int>();

        public static void Pay(int sdkId, Action<bool> onResult)
        {
            Requests.Add(sdkId);
            if (onResult != null) onResult(AnswerPaid);
        }
    }
}
