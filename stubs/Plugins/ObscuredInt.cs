// Stand-in for Anti-Cheat Toolkit's ObscuredInt (CodeStage.AntiCheat.ObscuredTypes); not the real
// plugin. The value is kept XOR-ed with a crypto key: each instance keeps the key it was made with,
// and SetNewCryptoKey sets the key for instances made afterwards.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		static int cryptoKey = 444444;
		int currentCryptoKey, hiddenValue;

		ObscuredInt(int value)
		{
			currentCryptoKey = cryptoKey;
			hiddenValue = value ^ cryptoKey;
		}

		public static void SetNewCryptoKey(int newKey) { cryptoKey = newKey; }

		int Decrypt() { return hiddenValue ^ currentCryptoKey; }
		ObscuredInt With(int value) { var o = this; o.hiddenValue = value ^ currentCryptoKey; return o; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.Decrypt(); }
		public static ObscuredInt operator ++(ObscuredInt i) { return i.With(i.Decrypt() + 1); }
		public static ObscuredInt operator --(ObscuredInt i) { return i.With(i.Decrypt() - 1); }

		public override string ToString() { return Decrypt().ToString(); }
	}
}
