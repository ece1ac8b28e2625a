// Stand-in for the host's data binding: a typed list over a collection of business objects and
// the property descriptors it gives, one for each member of the type info.
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using DevExpress.ExpressApp.Core;
using DevExpress.ExpressApp.DC;

namespace DevExpress.ExpressApp {
    public class ProxyCollection(IObjectSpace objectSpace, ITypeInfo typeInfo, object collection) : ITypedList, IEnumerable {
        XafPropertyDescriptorCollection properties;
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) => properties ??= CreatePropertyDescriptorCollection(typeInfo);
        public string GetListName(PropertyDescriptor[] listAccessors) => typeInfo.Type.Name;
        public IEnumerator GetEnumerator() => ((IEnumerable)collection).GetEnumerator();
        protected virtual XafPropertyDescriptorCollection CreatePropertyDescriptorCollection(ITypeInfo pdcTypeInfo) => new XafPropertyDescriptorCollection(pdcTypeInfo);
    }
}
namespace DevExpress.ExpressApp.Core {
    public class XafPropertyDescriptorCollection : PropertyDescriptorCollection {
        // A descriptor for each member, and for a business-class member a second, "member!", for lookups.
        public XafPropertyDescriptorCollection(ITypeInfo typeInfo) : base(null) {
            foreach(IMemberInfo member in typeInfo.Members) {
                Add(CreatePropertyDescriptorCore(member, member.Name));
                if(member.MemberTypeInfo.IsDomainComponent) {
                    Add(CreatePropertyDescriptorCore(member, member.Name + "!"));
                }
            }
        }
        protected virtual XafPropertyDescriptor CreatePropertyDescriptorCore(IMemberInfo memberInfo, string name) => new XafPropertyDescriptor(memberInfo, name);
    }
    public class XafPropertyDescriptor(IMemberInfo memberInfo, string name) : PropertyDescriptor(name, null) {
        public IMemberInfo MemberInfo => memberInfo;
        public override Type ComponentType => null;
        /// <summary>
        /// Every descriptor here is read-only and SetValue throws NotSupportedException, unlike
        /// XAF's descriptor, which writes through its member info where the member can be written.
        /// </summary>
        public override bool IsReadOnly => true;
        public override Type PropertyType => MemberInfo.MemberType;
        public override bool CanResetValue(object component) => false;
        public override object GetValue(object obj) => MemberInfo.GetValue(obj);
        public override void ResetValue(object component) { }
        public override void SetValue(object component, object value) => throw new NotSupportedException();
        public override bool ShouldSerializeValue(object component) => false;
    }
}
namespace DevExpress.ExpressApp.Utils {
    public class EnumDescriptor(Type enumType) {
        // The value's Description text where it has one, else its name.
        public string GetCaption(object value) {
            if(value == null) {
                return null;
            }
            string name = Enum.GetName(enumType, value) ?? value.ToString();
            return enumType.GetField(name)?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? name;
        }
    }
}
