// Stand-in for UnityEngine's Android Java bridge. There is no Java VM here: the scripts only call it
// when Application.platform is Android, which this player never is; any call says so.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { throw new NotSupportedException("no Android Java VM: " + className); }
		public T GetStatic<T>(string field) { return default(T); }
		public T Get<T>(string field) { return default(T); }
		public T Call<T>(string method, params object[] args) { return default(T); }
		public void Call(string method, params object[] args) { }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
