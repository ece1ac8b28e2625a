// Stand-in for the host's types info: type and member metadata over reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DevExpress.ExpressApp.DC {
    public interface ITypesInfo {
        ITypeInfo FindTypeInfo(Type type);
        void RegisterEntity(Type type);
    }
    public interface ITypeInfo {
        Type Type { get; }
        bool IsDomainComponent { get; }
        bool IsNullable { get; }
        IEnumerable<IMemberInfo> Members { get; }
        void AddAttribute(Attribute attribute);
        T FindAttribute<T>(bool recursive = true) where T : Attribute;
        bool IsAttributeDefined<T>(bool recursive) where T : Attribute;
    }
    public interface IMemberInfo {
        string Name { get; }
        Type MemberType { get; }
        ITypeInfo MemberTypeInfo { get; }
        object GetValue(object obj);
    }
    public class TypesInfo : ITypesInfo {
        readonly Dictionary<Type, TypeInfo> types = new();
        public ITypeInfo FindTypeInfo(Type type) => types.TryGetValue(type, out TypeInfo typeInfo) ? typeInfo : types[type] = new TypeInfo(type, this);
        public void RegisterEntity(Type type) => ((TypeInfo)FindTypeInfo(type)).IsDomainComponent = true;
    }
    class TypeInfo(Type type, TypesInfo typesInfo) : ITypeInfo {
        readonly List<Attribute> attributes = new();
        public Type Type => type;
        public bool IsDomainComponent { get; set; }
        public bool IsNullable => Nullable.GetUnderlyingType(type) != null;
        public IEnumerable<IMemberInfo> Members => type.GetProperties().Select(p => new MemberInfo(p, typesInfo.FindTypeInfo(p.PropertyType)));
        public void AddAttribute(Attribute attribute) => attributes.Add(attribute);
        public bool IsAttributeDefined<T>(bool recursive) where T : Attribute => FindAttribute<T>(recursive) != null;
        public T FindAttribute<T>(bool recursive = true) where T : Attribute {
            return attributes.OfType<T>().FirstOrDefault() ?? type.GetCustomAttributes(typeof(T), recursive).OfType<T>().FirstOrDefault();
        }
    }
    record MemberInfo(PropertyInfo Property, ITypeInfo MemberTypeInfo) : IMemberInfo {
        public string Name => Property.Name;
        public Type MemberType => Property.PropertyType;
        public object GetValue(object obj) => Property.GetValue(obj);
    }
}
