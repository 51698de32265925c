using System;
using System.Collections.Generic;
using System.Linq;
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Gaming.Details;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using UniRx;

namespace DrasaRa.Bathyscapher.Model.Gaming
{
    /// <summary>
    /// The player's vessel, the vessels it replaced, and its hold.
    /// </summary>
    public class BathyscapheModule
    {
        public Bathyscaphe Bathyscaphe => bathyscaphe.Value;

        public List<Bathyscaphe> OldBathyscaphes { get; } = new List<Bathyscaphe>();

        /// <summary>
        /// Emits the installed vessel on subscribe and each newly installed one after.
        /// </summary>
        public IObservable<Bathyscaphe> OnBathyscapheInstalled => bathyscaphe;

        public ResourceStorage ResourceStorage { get; private set; }

        /// <summary>
        /// Installs the first vessel of the configuration.
        /// </summary>
        public BathyscapheModule(GameConfiguration configuration, ResourceStorage storage)
        {
            ResourceStorage = storage;
            foreach (Bathyscaphe.Base baseData in configuration.data.bathyscaphes.Entities)
            {
                bathyscaphe.Value = new Bathyscaphe(baseData, configuration.data.details);
                break;
            }
        }

        /// <summary>
        /// The installed vessel or one it replaced.
        /// </summary>
        public bool Owns(Bathyscaphe.Base vessel) => Bathyscaphe.BaseData == vessel || OldBathyscaphes.Exists(b => b.BaseData == vessel);

        public bool HasInstalled(Detail.Base detail) => Bathyscaphe.InstalledDetails.Any(d => d.baseData == detail);

        private readonly ReactiveProperty<Bathyscaphe> bathyscaphe = new ReactiveProperty<Bathyscaphe>();
    }
}
