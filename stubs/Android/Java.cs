// Stand-in for Xamarin.Android's Java.Lang, Java.Lang.Reflect and Java.Interop: the Java object base, reflection
// over .NET's, and JavaSystem.Exit, which ends the app on the stand-in device.
using System;
using System.Reflection;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		public Class Class => new Class(GetType());
		public void Dispose() { }
	}

	public class Class : Object
	{
		readonly Type type;
		internal Class(Type type) => this.type = type;
		public Reflect.Field GetDeclaredField(string name) => new Reflect.Field(type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
	}

	public static class JavaSystem
	{
		/// <summary>
		/// Status ignored; screens close but the process keeps running.
		/// </summary>
		public static void Exit(int status) => AndroidHost.Device.Exit();
	}
}

namespace Java.Lang.Reflect
{
	public class Field : Object
	{
		readonly FieldInfo field;
		internal Field(FieldInfo field) => this.field = field;
		public bool Accessible { get; set; }
		public void SetBoolean(Object obj, bool z) => field.SetValue(obj, z);
	}
}

namespace Java.Interop
{
	public class ExportAttribute : Attribute { }
}
