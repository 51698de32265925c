/*
 * Callbacks for currency shortage alerts: the hard-currency case has one success path, while the
 * soft-currency case also offers a combined soft-plus-hard purchase.
 */
using TorroLor;

namespace DrasaRa.Bathyscapher.Model.Alerting
{
    public interface IAlertingListener
    {
        void NotEnoughHardCurrency(CurrencyAmount needed, Block onSuccess, FailBlock onFail);

        void NotEnoughSoftCurrency(CurrencyAmount neededSoftCurrency, CurrencyAmount hardCost,
            Block onSuccess, Block onSoftPlusHardPurchase, FailBlock onFail);
    }
}
