using System;
using System.Collections.Generic;
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Gaming.Details;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using SimpleJSON;
using UniRx;

namespace DrasaRa.Bathyscapher.Model.Gaming
{
    /// <summary>
    /// The vessel: its base data, its details, and the values the effects recalculate.
    /// </summary>
    public class Bathyscaphe
    {
        public class Base : BaseEntity
        {
            /// <summary>
            /// Travel speed without effects, km/s.
            /// </summary>
            public readonly float speed;

            /// <summary>
            /// Resources needed to craft it, by resource id.
            /// </summary>
            public readonly Dictionary<int, ResourceAmount> craftPack;

            /// <summary>
            /// Ids of the details installed when it is built.
            /// </summary>
            public readonly List<int> details = new List<int>();

            public Base(JSONNode node) : base(node)
            {
                speed = node["speed"].AsFloat;
                craftPack = Detail.Base.ReadPack(node["craft_pack"]);
                foreach (JSONNode detail in node["details"])
                    details.Add(detail.AsInt);
            }
        }

        #region Recalculation

        // Effects write these between PrepareForRecalculate and ApplyParameters.
        public float recalculatingSpeedFactor;
        public float recalculatingExtractionFactor;
        public bool recalculatingMagnetEnabled;
        public float recalculatingMineralStormPower;

        #endregion Recalculation

        public Base BaseData { get; private set; }

        public float SpeedFactor { get; private set; } = 1f;

        /// <summary>
        /// Travel speed with effects, km/s.
        /// </summary>
        public float Speed => BaseData.speed * SpeedFactor;

        /// <summary>
        /// Extraction speed factor: 1 is the base speed.
        /// </summary>
        public IReadOnlyReactiveProperty<double> ExtractionSpeedParam => extractionSpeed;

        public IReadOnlyReactiveProperty<bool> MagnetEnabled => magnetEnabled;

        public float MineralStormPower { get; private set; }

        public IEnumerable<Detail> InstalledDetails => installedDetails.Values;

        public IObservable<Detail> OnDetailInstalled => onDetailInstalled;

        public Bathyscaphe(Base baseData, DetailsDataContainer details)
        {
            BaseData = baseData;
            foreach (int id in baseData.details)
            {
                Detail.Base detail = details.GetById(id);
                if (detail != null)
                    installedDetails[detail.type] = new Detail(detail);
            }
        }

        /// <summary>
        /// Puts the detail in the slot of its type, replacing the one there.
        /// </summary>
        public void InstallDetail(Detail detail)
        {
            installedDetails[detail.Type] = detail;
            onDetailInstalled.OnNext(detail);
        }

        public void PrepareForRecalculate()
        {
            recalculatingSpeedFactor = 1f;
            recalculatingExtractionFactor = 1f;
            recalculatingMagnetEnabled = false;
            recalculatingMineralStormPower = 0f;
        }

        public void ApplyParameters()
        {
            SpeedFactor = recalculatingSpeedFactor;
            extractionSpeed.Value = recalculatingExtractionFactor;
            magnetEnabled.Value = recalculatingMagnetEnabled;
            MineralStormPower = recalculatingMineralStormPower;
        }

        private readonly Dictionary<DetailType, Detail> installedDetails = new Dictionary<DetailType, Detail>();
        private readonly Subject<Detail> onDetailInstalled = new Subject<Detail>();
        private readonly ReactiveProperty<double> extractionSpeed = new ReactiveProperty<double>(1.0);
        private readonly ReactiveProperty<bool> magnetEnabled = new ReactiveProperty<bool>(false);
    }
}
