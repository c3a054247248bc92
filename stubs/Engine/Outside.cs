// Stand-ins for the outside code the scripts use (not those libraries): TypogenicText holds its
// text; the anti-cheat obscured types hold their value; EasyMobile billing answers unpaid; the
// namespaces Tacticsoft and ArabicSupport are only named.
using System;
using UnityEngine;

public class TypogenicText : MonoBehaviour
{
	public string Text = string.Empty;
	public float Size = 16f;
	public Color ColorTopLeft = Color.white;
	public Color ColorTopRight = Color.white;
	public Color ColorBottomLeft = Color.white;
	public Color ColorBottomRight = Color.white;
	public float Tracking;
	public float Leading;
	public float WordWrap;
	/// <summary>Height of the text block: one unit of Size per line (no renderer).</summary>
	public float Height { get { return string.IsNullOrEmpty(Text) ? 0f : Text.Split('\n').Length * Size / 100f; } }
	/// <summary>
	/// Does nothing in this stub, unlike the real component, which rebuilds its text mesh from Text
	/// and the style fields.
	/// </summary>
	public void RebuildMesh() { }
}

namespace Tacticsoft { public class TableView : UnityEngine.MonoBehaviour { } }
namespace ArabicSupport { public static class ArabicFixer { } }

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt : IComparable, IFormattable
	{
		readonly int m_value;
		public ObscuredInt(int v) { m_value = v; }
		public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }
		public static implicit operator int(ObscuredInt v) { return v.m_value; }
		public static ObscuredInt operator ++(ObscuredInt v) { return v.m_value + 1; }
		public static ObscuredInt operator --(ObscuredInt v) { return v.m_value - 1; }
		public int CompareTo(object o) { return m_value.CompareTo(Convert.ToInt32(o)); }
		public string ToString(string f, IFormatProvider p) { return m_value.ToString(f, p); }
		public string ToString(string f) { return m_value.ToString(f); }
		public override string ToString() { return m_value.ToString(); }
		public override bool Equals(object o) { return o is ObscuredInt v ? v.m_value == m_value : o is int i && i == m_value; }
		public override int GetHashCode() { return m_value.GetHashCode(); }
	}
	public struct ObscuredUInt : IFormattable
	{
		readonly uint m_value;
		public ObscuredUInt(uint v) { m_value = v; }
		public static implicit operator ObscuredUInt(uint v) { return new ObscuredUInt(v); }
		public static implicit operator uint(ObscuredUInt v) { return v.m_value; }
		public string ToString(string f, IFormatProvider p) { return m_value.ToString(f, p); }
		public override string ToString() { return m_value.ToString(); }
	}
	public struct ObscuredFloat : IComparable, IFormattable
	{
		readonly float m_value;
		public ObscuredFloat(float v) { m_value = v; }
		public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat(v); }
		public static implicit operator float(ObscuredFloat v) { return v.m_value; }
		public int CompareTo(object o) { return m_value.CompareTo(Convert.ToSingle(o)); }
		public string ToString(string f, IFormatProvider p) { return m_value.ToString(f, p); }
		public string ToString(string f) { return m_value.ToString(f); }
		public override string ToString() { return m_value.ToString(); }
		public override bool Equals(object o) { return o is ObscuredFloat v ? v.m_value == m_value : o is float i && i == m_value; }
		public override int GetHashCode() { return m_value.GetHashCode(); }
	}
	public struct ObscuredBool
	{
		readonly bool m_value;
		public ObscuredBool(bool v) { m_value = v; }
		public static implicit operator ObscuredBool(bool v) { return new ObscuredBool(v); }
		public static implicit operator bool(ObscuredBool v) { return v.m_value; }
		public override string ToString() { return m_value.ToString(); }
	}
	public sealed class ObscuredString
	{
		readonly string m_value;
		public ObscuredString(string v) { m_value = v; }
		public static implicit operator ObscuredString(string v) { return v == null ? null : new ObscuredString(v); }
		public static implicit operator string(ObscuredString v) { return v?.m_value; }
		public int Length { get { return m_value.Length; } }
		public bool Equals(string s) { return m_value == s; }
		public override bool Equals(object o) { return o is ObscuredString s ? s.m_value == m_value : o is string t && t == m_value; }
		public override int GetHashCode() { return m_value.GetHashCode(); }
		public override string ToString() { return m_value; }
	}
}

namespace EasyMobile
{
	public class IAPProduct
	{
		public string Name { get; set; }
		public string Id { get; set; }
		public string Price { get; set; }
	}
	/// <summary>Billing stand-in: no store is reached and every purchase answers unpaid (failed).</summary>
	public static class InAppPurchasing
	{
		public static event Action<IAPProduct> PurchaseCompleted;
		public static event Action<IAPProduct> PurchaseFailed;
		/// <summary>
		/// Always true in this stub even though InitializePurchasing does nothing; the library
		/// reports whether initialization has finished.
		/// </summary>
		public static bool IsInitialized() { return true; }
		public static void InitializePurchasing() { }
		public static void Purchase(string productName)
		{
			Debug.Log("InAppPurchasing.Purchase " + productName + ": unpaid");
			PurchaseFailed?.Invoke(new IAPProduct { Name = productName, Id = productName });
		}
		/// <summary>
		/// Always false in this stub, so nothing counts as bought; the library answers from the
		/// store's purchase records.
		/// </summary>
		public static bool IsProductOwned(string productName) { return false; }
	}
}
