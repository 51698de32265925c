/*
 * Requests shortage alerts. The soft-currency variant also receives the hard cost and a separate
 * callback for paying soft plus hard, in the same shape as IAlertingListener.
 */
using TorroLor;

namespace DrasaRa.Bathyscapher.Model.Core.Providing
{
    public interface IAlertingProvider
    {
        void RequestNotEnoughHardCurrencyAlert(CurrencyAmount neededHardCurrency, Block onPurchase,
            FailBlock onFail);

        void RequestNotEnoughSoftCurrencyAlert(CurrencyAmount neededSoftCurrency, CurrencyAmount hardCost,
            Block onPurchase, Block onSoftPlusHardPurchase, FailBlock onFail);
    }
}
