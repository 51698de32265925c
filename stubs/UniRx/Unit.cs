// Stand-in for UniRx's Unit: the value of an event that carries no data (e.g. a click).
using System;

namespace UniRx
{
    public struct Unit : IEquatable<Unit>
    {
        public static readonly Unit Default = new Unit();
        public bool Equals(Unit other) { return true; }
        public override bool Equals(object obj) { return obj is Unit; }
        public override int GetHashCode() { return 0; }
    }
}
