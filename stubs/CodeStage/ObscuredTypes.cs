// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredTypes: plain values that XmlSerializer writes as their value.
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IXmlSerializable, IEquatable<ObscuredInt>
    {
        int value;
        public static implicit operator ObscuredInt(int value) { return new ObscuredInt { value = value }; }
        public static implicit operator int(ObscuredInt value) { return value.value; }
        public bool Equals(ObscuredInt other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is ObscuredInt o && Equals(o); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
        XmlSchema IXmlSerializable.GetSchema() { return null; }
        void IXmlSerializable.ReadXml(XmlReader reader) { value = int.Parse(reader.ReadElementContentAsString(), CultureInfo.InvariantCulture); }
        void IXmlSerializable.WriteXml(XmlWriter writer) { writer.WriteString(value.ToString(CultureInfo.InvariantCulture)); }
    }

    [Serializable]
    public struct ObscuredFloat : IXmlSerializable, IEquatable<ObscuredFloat>
    {
        float value;
        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat { value = value }; }
        public static implicit operator float(ObscuredFloat value) { return value.value; }
        public bool Equals(ObscuredFloat other) { return value.Equals(other.value); }
        public override bool Equals(object obj) { return obj is ObscuredFloat o && Equals(o); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
        XmlSchema IXmlSerializable.GetSchema() { return null; }
        void IXmlSerializable.ReadXml(XmlReader reader) { value = float.Parse(reader.ReadElementContentAsString(), CultureInfo.InvariantCulture); }
        void IXmlSerializable.WriteXml(XmlWriter writer) { writer.WriteString(value.ToString("R", CultureInfo.InvariantCulture)); }
    }
}
