/*
 * Tracks a bathyscaphe's engine power, total detail weight and the speed derived from them as
 * reactive values, and places the current speed between a lowest and highest reachable speed.
 * Values come from saved JSON, from a copied prototype, or from a two-step recalculation:
 * PrepareForRecalculate gathers engine power and summed installed weight into the Recalculating
 * properties, then ApplyRecalculatedParameters turns them into power, weight and speed. Speed is
 * power divided by weight, with a non-positive weight replaced by 1. OnParametersUpdated reports a
 * change of any of the three values.
 */
using SimpleJSON;
using DrasaRa.Bathyscapher.Model.Gaming.Details;
using System;
using TorroLor;
using UniRx;
using UnityEngine;

namespace DrasaRa.Bathyscapher.Model.Gaming.BathyscapheParameters
{
    public sealed class PowerParameter : BathyscapheParameter
    {
        private const string powerKey = "power";
        private const string weightKey = "weight";
        private const string speedKey = "speed";

        private double speedInSecond;

        private IObservable<PowerParameter> onParametersUpdated;

        private DoubleReactiveProperty power = new DoubleReactiveProperty();
        private DoubleReactiveProperty weight = new DoubleReactiveProperty();
        private DoubleReactiveProperty speed = new DoubleReactiveProperty();

        /// <summary>
        /// Builds the parameter with no bathyscaphe, reading the strings that FillJSON writes under
        /// the same keys; MinSpeed and MaxSpeed are not computed here.
        /// </summary>
        public PowerParameter(JSONNode json) : base(null)
        {
            if (json == null || json.Tag == JSONNodeType.None)
            {
                // При отсутствии переданного json конструктор ничего не делает.
                return;
            }

            power.Value = (double)PDouble.Parse(json[powerKey].Value);
            weight.Value = (double)PDouble.Parse(json[weightKey].Value);
            speed.Value = (double)PDouble.Parse(json[speedKey].Value);
        }

        /// <summary>
        /// The prototype values are copied before the speed subscription, so the value the
        /// subscription receives first is the copied speed.
        /// </summary>
        public PowerParameter(Bathyscaphe bathyscaphe, PowerParameter prototype = null) : base(bathyscaphe)
        {
            if (prototype != null)
            {
                // При наличии переданного прототипа новый параметр получает состояние его копии.
                power.Value = prototype.power.Value;
                weight.Value = prototype.weight.Value;
                speed.Value = prototype.speed.Value;
            }

            // При изменения значения параметра в км/ч в конструкторе выполняется
            // его преобразование в метры в секунду.
            speed.Subscribe((double v) =>
            {
                // Converts km/h to m/s, e.g. 36 km/h gives 36 / 3600 * 1000 = 10 m/s.
                speedInSecond = v / 3600d * 1000d;
            });

            // Минимальное значение скорости вычисляется по деталям наименьшего уровня
            // среди всех деталей батискафа.
            CalculateMinSpeed();

            // Максимальное значение скорости вычисляется по деталям наибольшего уровня
            // среди всех деталей батискафа.
            CalculateMaxSpeed();
        }

        // установленная мощность батискафа во время серии замен деталей
        public double RecalculatingPower { get; set; }

        // Масса батискафа с новым набором деталей во время серии замен деталей
        public double RecalculatingWeight { get; set; }

        public double OriginPower
        {
            get
            {
                return bathyscaphe.Engine.Power;
            }
        }

        public double Power
        {
            get
            {
                return power.Value;
            }

            private set
            {
                // An equal value returns early and leaves the reactive property untouched.
                if (power.Value == value)
                {
                    return;
                }

                power.Value = value;
            }
        }

        public double Weight
        {
            get
            {
                return weight.Value;
            }

            private set
            {
                if (weight.Value == value)
                {
                    return;
                }

                weight.Value = value;
            }
        }

        public double Speed
        {
            get
            {
                return speed.Value;
            }

            private set
            {
                if(speed.Value == value)
                {
                    return;
                }

                speed.Value = value;
            }
        }

        /// <summary>
        /// Скорость батискафа в метрах в секунду
        /// </summary>
        public double SpeedInSecond
        {
            get
            {
                return speedInSecond;
            }
        }

        public double MinSpeed { get; private set; }

        public double MaxSpeed { get; private set; }

        /// <summary>
        /// Gives the relative position of Speed between MinSpeed and MaxSpeed, e.g. min 2, max 6,
        /// speed 5 gives (5 - 2) / 4 = 0.75. A speed outside that range gives a value below 0 or
        /// above 1.
        /// </summary>
        public double SpeedValue
        {
            get
            {
                double range = MaxSpeed - MinSpeed;
                // An empty or inverted range returns 0, which avoids dividing by zero.
                if (range <= 0)
                {
                    return 0;
                }

                double speedOffset = Speed - MinSpeed;
                return speedOffset / range;
            }
        }

        public IObservable<PowerParameter> OnParametersUpdated
        {
            get
            {
                // The merged stream is built on first access and cached, so every caller shares
                // one observable that emits this object for each change of power, weight or speed.
                return onParametersUpdated ?? (onParametersUpdated =
                                               Observable.
                                               Merge(power, weight, speed).
                                               Select((double _) => { return this; }));
            }
        }

        protected override void PrepareForRecalculate()
        {
            // Starts a recalculation series from the engine's current power and the summed weight
            // of installed details only.
            RecalculatingPower = bathyscaphe.Engine.Power;

            RecalculatingWeight = 0;

            foreach (Detail detail in bathyscaphe.InstalledDetails)
            {
                RecalculatingWeight += detail.Weight;
            }
        }

        protected override void ApplyRecalculatedParameters()
        {
            double newPower = RecalculatingPower;
            // Weight is validated before dividing, e.g. power 120 with weight 0 becomes weight 1
            // and speed 120.
            double newWeight = ValidateWeight(RecalculatingWeight);

            double newSpeed = CalculateSpeed(newPower, newWeight);

            // The Recalculating values are reset before the results are assigned, so the next
            // series starts from zero.
            RecalculatingPower = 0;
            RecalculatingWeight = 0;

            // Power, weight and speed are assigned one at a time, so a subscriber woken by the
            // power change still reads the old weight and speed.
            Power = newPower;
            Weight = newWeight;
            Speed = newSpeed;
        }

        protected override void FillJSON(JSONNode node)
        {
            // Values are stored as PDouble strings, the form the JSON constructor parses back.
            node[powerKey] = ((PDouble)Power).ToString();
            node[weightKey] = ((PDouble)Weight).ToString();
            node[speedKey] = ((PDouble)Speed).ToString();
        }

        /// <summary>
        /// Array slots for detail types with no detail are null and skipped. If several engines
        /// appear, the last one sets the power. Weights of all other types are summed.
        /// </summary>
        private double CalculateSpeedWithDetails(Detail[] details)
        {
            float power = 0;
            float weight = 0;

            foreach (Detail detail in details)
            {
                if (detail == null)
                {
                    continue;
                }

                if (detail.Type == DetailType.Engine)
                {
                    power = detail.Power;
                }

                weight += detail.Weight;
            }

            return CalculateSpeed(power, ValidateWeight(weight));
        }

        private double ValidateWeight(double weight)
        {
            // A non-positive weight becomes 1 so CalculateSpeed never divides by zero or gives a
            // negative speed.
            if (weight <= 0)
            {
                weight = 1;
            }
            return weight;
        }

        private double CalculateSpeed(double power, double weight)
        {
            return power / weight;
        }

        private void CalculateMinSpeed()
        {
            MinSpeed = CalculateSpeedWithDetails(FoundMinimalDetails());
        }

        private void CalculateMaxSpeed()
        {
            MaxSpeed = CalculateSpeedWithDetails(FoundMaximalDetails());
        }

        private Detail[] FoundMinimalDetails()
        {
            // One slot per detail type, indexed by the type's integer value, so every type value
            // must be below DetailsTypeValuesCount.
            var details = new Detail[DetailsUtils.DetailsTypeValuesCount];

            // Выбираются минимальные по уровню детали каждого вида из присутствующих в любом количестве,
            // независимо от того, установлены ли они или только хранятся в слоте.
            foreach (Detail detail in bathyscaphe.AllDetails)
            {

                int detailTypeIndex = (int)detail.Type;
                Detail currentDetail = details[detailTypeIndex];
                // The strict comparison keeps the first detail found when two share the lowest
                // level.
                if (currentDetail == null || currentDetail.Level > detail.Level)
                {
                    details[detailTypeIndex] = detail;
                }
            }

            return details;
        }

        private Detail[] FoundMaximalDetails()
        {
            var details = new Detail[DetailsUtils.DetailsTypeValuesCount];

            // Выбираются максимальные по уровню детали каждого вида из присутствующих в любом количестве,
            // независимо от того, установлены ли они или только хранятся в слоте.
            foreach (Detail detail in bathyscaphe.AllDetails)
            {

                int detailTypeIndex = (int)detail.Type;
                Detail currentDetail = details[detailTypeIndex];
                // The strict comparison keeps the first detail found when two share the highest
                // level.
                if (currentDetail == null || currentDetail.Level < detail.Level)
                {
                    details[detailTypeIndex] = detail;
                }
            }

            return details;
        }
    }
}
