using System.Collections.Generic;
using DrasaRa.Bathyscapher.Model.Gaming.Details;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using TorroLor;

namespace DrasaRa.Bathyscapher.Model.Gaming
{
    /// <summary>
    /// Соединитель батискафа и ядра игры.
    /// </summary>
    public interface IBathyscapheCoreConnector
    {
        /// <summary>
        /// Takes soft and hard amounts together, like the two-amount SpendSoftCurrency in
        /// IShopingProvider.
        /// </summary>
        void SpendSoftCurrency(Bathyscaphe bathyscaphe, CurrencyAmount softCurrencyAmount, CurrencyAmount hardCurrencyAmount, Block onSuccess, FailBlock onFail);

        bool CanUnlockDetailBySoftCurrency(Detail detail);

        void SpendHardCurrency(Bathyscaphe bathyscaphe, CurrencyAmount amount, Block onSuccess, FailBlock onFail);

        /// <summary>
        /// Снимает указанное количество ресурсов из общего хранилища.
        /// </summary>
        bool SpendResources(Bathyscaphe bathyscaphe, IDictionary<int, ResourceAmount> pack, bool withoutChecking = false);
        
        /// <summary>
        /// Проверяет, можно ли снять указанное количество ресурсов из общего хранилища.
        /// </summary>
        bool CanSpendResources(Bathyscaphe bathyscaphe, IDictionary<int, ResourceAmount> pack);
        
        /// <summary>
        /// Возвращает доступны ли все лицензии.
        /// </summary>
        bool AllLicensesAreAvailable(Bathyscaphe bathyscaphe, IDictionary<int, ResourceAmount> pack);
  
        CurrencyAmount GetPriceCraftDetailByHardCurrency(Bathyscaphe bathyscaphe, Detail detail);

        void Save(Bathyscaphe bathyscaphe);
    }
}
