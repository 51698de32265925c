using DrasaRa.Bathyscapher.Model.Core.Providing;
using TorroLor;

namespace DrasaRa.Bathyscapher.Model.Alerting
{
    /// <summary>
    /// Hands alert requests on to the registered listener (the screen system); with none
    /// registered a request fails.
    /// </summary>
    public class AlertingManager : IAlertingProvider
    {
        private IAlertingListener listener;

        public void SetListener(IAlertingListener listener)
        {
            this.listener = listener;
        }

        public void RequestNotEnoughHardCurrencyAlert(CurrencyAmount neededHardCurrency, Block onPurchase,
            FailBlock onFail)
        {
            if (listener == null)
            {
                onFail.SafeInvoke();
                return;
            }
            listener.NotEnoughHardCurrency(neededHardCurrency, onPurchase, onFail);
        }

        public void RequestNotEnoughSoftCurrencyAlert(CurrencyAmount neededSoftCurrency, CurrencyAmount hardCost,
            Block onPurchase, Block onSoftPlusHardPurchase, FailBlock onFail)
        {
            if (listener == null)
            {
                onFail.SafeInvoke();
                return;
            }
            listener.NotEnoughSoftCurrency(neededSoftCurrency, hardCost, onPurchase, onSoftPlusHardPurchase, onFail);
        }
    }
}
