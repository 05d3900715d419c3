// Stand-in for the bank's virtual-account service (stubs/): a billing service is not rebuilt here.
// It answers the order number followed by one check digit computed from the number and the amount,
// the 14 digits that OrdersController.UploadExcel later reads back from the bank statement.
namespace Sylavel.Domin
{
    public class BankService
    {
        public string GetVmAccount(string orderId, decimal price)
        {
            string digits = orderId + decimal.Truncate(price).ToString("0");
            int sum = 0;
            for (int i = 0; i < digits.Length; i++)
            {
                sum += (digits[i] - '0') * (i % 2 == 0 ? 3 : 7);
            }
            return orderId + (sum % 10).ToString();
        }
    }
}
