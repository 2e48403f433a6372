// Stand-in for the DalteRia runtime (sddnet): typed instances. The classes that the typed-instance
// generators write derive from TypedCardInstanceBase and TypedGroupInstanceBase and carry the
// TypedInstanceClass attribute; in an assembly marked AssemblyIncludeTypes they are found, and the
// runtime then makes the instances of their card or group of that class (the highest priority wins).
// WebServicesUtil copies a card or group instance's lines to and from the web-service adapter classes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace DalteRia
{
	/// <summary>Marks an assembly whose typed-instance classes the runtime takes.</summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public class AssemblyIncludeTypesAttribute : Attribute { }

	/// <summary>Names the card or group a typed-instance class stands for, and its priority.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class TypedInstanceClassAttribute : Attribute
	{
		public TypedInstanceClassAttribute(string name, int priority) { Name = name; Priority = priority; }
		public string Name { get; private set; }
		public int Priority { get; private set; }
	}

	/// <summary>The objects a typed class's constructor is handed by number ("the internal object").</summary>
	static class InternalObjects
	{
		static readonly Dictionary<int, object[]> s_pending = new Dictionary<int, object[]>();
		static int s_last;

		public static int Put(params object[] args)
		{
			lock (s_pending)
			{
				s_pending[++s_last] = args;
				return s_last;
			}
		}

		public static object[] Take(int handle)
		{
			lock (s_pending)
			{
				object[] args = s_pending[handle];
				s_pending.Remove(handle);
				return args;
			}
		}
	}

	/// <summary>Base of the generated typed card instances.</summary>
	public class TypedCardInstanceBase : CardInstance
	{
		public TypedCardInstanceBase(int pobj) : base((Card)InternalObjects.Take(pobj)[0]) { }
	}

	/// <summary>Base of the generated typed group instances.</summary>
	public class TypedGroupInstanceBase : GroupInstance
	{
		/// <param name="fields">The group's fields the class was generated for.</param>
		public TypedGroupInstanceBase(int pobj, string[] fields) : this(InternalObjects.Take(pobj)) { }

		TypedGroupInstanceBase(object[] args) : base((Group)args[0], (CardInstance)args[1], (CardGroup)args[2], (GroupInstance)args[3]) { }
	}

	public partial class Application
	{
		internal TypedInstanceFactory m_typedInstFact;

		/// <summary>The factory of card or group instances; null for any other type.</summary>
		public object GetObjFactory(Type type)
		{
			if (type != typeof(CardInstance) && type != typeof(GroupInstance))
				return null;
			return TypedInstanceFactory.Of(this);
		}
	}

	/// <summary>The typed class that each card's and group's instances are made of.</summary>
	public class TypedInstanceFactory
	{
		readonly Dictionary<string, Type> m_cards = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Type> m_groups = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<Type, int> m_priority = new Dictionary<Type, int>();
		readonly HashSet<Assembly> m_scanned = new HashSet<Assembly>();

		internal static TypedInstanceFactory Of(Application app)
		{
			return app.m_typedInstFact ?? (app.m_typedInstFact = new TypedInstanceFactory());
		}

		/// <summary>Takes the typed classes of the assemblies loaded since the last look.</summary>
		void Scan()
		{
			// Assemblies are never unloaded: as many as seen means none new.
			Assembly[] arrAsm = AppDomain.CurrentDomain.GetAssemblies();
			if (arrAsm.Length == m_scanned.Count)
				return;
			foreach (Assembly asm in arrAsm)
			{
				if (!m_scanned.Add(asm) || asm.IsDynamic || !asm.IsDefined(typeof(AssemblyIncludeTypesAttribute), false))
					continue;
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
				foreach (Type t in types)
				{
					var attr = (TypedInstanceClassAttribute)Attribute.GetCustomAttribute(t, typeof(TypedInstanceClassAttribute), false);
					if (attr == null)
						continue;
					Dictionary<string, Type> map = typeof(TypedCardInstanceBase).IsAssignableFrom(t) ? m_cards
						: typeof(TypedGroupInstanceBase).IsAssignableFrom(t) ? m_groups : null;
					Type old;
					if (map != null && (!map.TryGetValue(attr.Name, out old) || old == null || m_priority[old] < attr.Priority))
					{
						map[attr.Name] = t;
						m_priority[t] = attr.Priority;
					}
				}
			}
		}

		Type Get(Dictionary<string, Type> map, string name)
		{
			Scan();
			Type t;
			return map.TryGetValue(name, out t) ? t : null;
		}

		void Set(Dictionary<string, Type> map, string name, Type type)
		{
			Scan();
			map[name] = type;
			if (type != null && !m_priority.ContainsKey(type))
				m_priority[type] = int.MaxValue;
		}

		/// <summary>Registers the typed classes of the AssemblyIncludeTypes assemblies loaded.</summary>
		public void RegisterAll(bool bOverride) { Scan(); }

		public Type GetTypeAssociateWithCard(Card crd) { return Get(m_cards, crd.Name); }

		public Type GetTypeAssociateWithGroup(Group grp) { return Get(m_groups, grp.Name); }

		/// <summary>Makes the card's instances of that class from now on; null for plain instances.</summary>
		public void AddCard(Card crd, Type type) { Set(m_cards, crd.Name, type); }

		/// <summary>Makes the group's instances of that class from now on; null for plain instances.</summary>
		public void AddGroup(Group grp, Type type) { Set(m_groups, grp.Name, type); }

		internal CardInstance NewCardInstance(Card crd)
		{
			Type t = GetTypeAssociateWithCard(crd);
			if (t == null)
				return new CardInstance(crd);
			return (CardInstance)Activator.CreateInstance(t, InternalObjects.Put(crd));
		}

		internal GroupInstance NewGroupInstance(Group grp, CardInstance cinst, CardGroup cgrp, GroupInstance father)
		{
			Type t = GetTypeAssociateWithGroup(grp);
			if (t == null)
				return new GroupInstance(grp, cinst, cgrp, father);
			return (GroupInstance)Activator.CreateInstance(t, InternalObjects.Put(grp, cinst, cgrp, father));
		}
	}

	/// <summary>Copies instances to and from the web-service adapter classes, property by field or card-group name.</summary>
	public static class WebServicesUtil
	{
		/// <summary>Which lines are copied.</summary>
		public enum LineTypes { AllLine }

		const string LineStateProp = "WSLineState";

		static PropertyInfo[] Props(Type type)
		{
			return type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite).ToArray();
		}

		/// <summary>The property holding the lines of one of the card groups, or null.</summary>
		static PropertyInfo GroupProp(Type type, CardGroup cgrp)
		{
			return Props(type).FirstOrDefault(p => p.PropertyType.IsArray && p.Name == cgrp.ClassName);
		}

		public static object SaveCInstToObject(CardInstance cinst, bool bExtValue, LineTypes eLineType, Type type)
		{
			object obj = Activator.CreateInstance(type);
			CardGroup root = cinst.Card.ChildCardGroups[0];
			PropertyInfo p = GroupProp(type, root);
			if (p != null)
				p.SetValue(obj, SaveGInstToArrayOfObject(cinst.RootGroupInstance, bExtValue, eLineType, p.PropertyType.GetElementType()), null);
			return obj;
		}

		public static object[] SaveGInstToArrayOfObject(GroupInstance ginst, bool bExtValue, LineTypes eLineType, Type type)
		{
			var arr = (object[])Array.CreateInstance(type, ginst.LineCount);
			for (int i = 0; i < arr.Length; i++)
				arr[i] = SaveLineToObject(ginst, bExtValue, i, type);
			return arr;
		}

		public static object SaveLineToObject(GroupInstance ginst, bool bExtValue, int iLineIndex, Type type)
		{
			object obj = Activator.CreateInstance(type);
			foreach (PropertyInfo p in Props(type))
			{
				Field fld = ginst.Group.Fields.Find(p.Name);
				if (p.Name == LineStateProp)
					p.SetValue(obj, (int)ginst.ThisLineState(iLineIndex), null);
				else if (fld != null && !p.PropertyType.IsArray)
					p.SetValue(obj, ToProperty(ginst.GetFieldValue(fld, iLineIndex, bExtValue), fld, p.PropertyType), null);
			}
			if (ginst.CardGroup != null)
				foreach (CardGroup c in ginst.CardGroup.ChildCardGroups)
				{
					PropertyInfo p = GroupProp(type, c);
					if (p != null)
						p.SetValue(obj, SaveGInstToArrayOfObject(ginst.GetChild(c.ChildId, iLineIndex, false, false), bExtValue, LineTypes.AllLine, p.PropertyType.GetElementType()), null);
				}
			return obj;
		}

		public static bool LoadCInstFromObject(CardInstance cinst, bool bExtValue, bool bAppend, object obj, ref Field fldInError)
		{
			PropertyInfo p = GroupProp(obj.GetType(), cinst.Card.ChildCardGroups[0]);
			return p == null || LoadGInstFromArrayOfObject(cinst.RootGroupInstance, bExtValue, bAppend, (object[])p.GetValue(obj, null), ref fldInError);
		}

		public static bool LoadGInstFromArrayOfObject(GroupInstance ginst, bool bExtValue, bool bAppend, object[] arrObj, ref Field fldInError)
		{
			if (!bAppend)
				ginst.Empty();
			foreach (object obj in arrObj ?? new object[0])
			{
				ginst.AddBlankLine(false);
				if (!LoadLine(ginst, bExtValue, ginst.CurrentLine, obj, ref fldInError))
					return false;
			}
			return true;
		}

		public static LineState LoadLineFromObject(GroupInstance ginst, bool bExtValue, int iLineIndex, object obj)
		{
			Field fldInError = null;
			LoadLine(ginst, bExtValue, iLineIndex, obj, ref fldInError);
			return ginst.ThisLineState(iLineIndex);
		}

		/// <summary>Sets the line's fields from the object's properties, then its children's lines; false at a value its field refuses.</summary>
		static bool LoadLine(GroupInstance ginst, bool bExtValue, int iLineIndex, object obj, ref Field fldInError)
		{
			foreach (PropertyInfo p in Props(obj.GetType()))
			{
				Field fld = ginst.Group.Fields.Find(p.Name);
				if (fld == null || p.PropertyType.IsArray)
					continue;
				string value = FromProperty(p.GetValue(obj, null), fld);
				if (fld.CheckValue(value) != null)
				{
					fldInError = fld;
					return false;
				}
				ginst.SetFieldValue(fld, iLineIndex, bExtValue, SetFieldOpt.None, value);
			}
			if (ginst.CardGroup != null)
				foreach (CardGroup c in ginst.CardGroup.ChildCardGroups)
				{
					PropertyInfo p = GroupProp(obj.GetType(), c);
					if (p != null && !LoadGInstFromArrayOfObject(ginst.GetChild(c.ChildId, iLineIndex, false, false), bExtValue, false, (object[])p.GetValue(obj, null), ref fldInError))
						return false;
				}
			return true;
		}

		static object ToProperty(string value, Field fld, Type type)
		{
			if (type == typeof(string))
				return value;
			if (value.Length == 0)
				return Activator.CreateInstance(type);
			if (type == typeof(DateTime))
				return Field.ConvertValueToDateTime(value, fld.Type, fld.MaxSize);
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		static string FromProperty(object value, Field fld)
		{
			if (value == null)
				return "";
			if (value is DateTime)
				return ((DateTime)value).ToString(fld.Type == FieldType.Date ? "yyyy/MM/dd" : "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
