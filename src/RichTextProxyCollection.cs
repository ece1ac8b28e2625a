/*
 * Gives a proxy collection whose item properties exclude every descriptor named with a trailing
 * "!" and expose enum members as captions. The overridden factory supplies
 * RichTextPropertyDescriptorCollection. For each member, that collection picks an enum caption
 * descriptor or a plain one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Core;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp.Office {
    public class RichTextProxyCollection : ProxyCollection {
        public RichTextProxyCollection(IObjectSpace objectSpace, ITypeInfo typeInfo, object collection) : base(objectSpace, typeInfo, collection) {
            // The cast relies on the factory below returning an XafPropertyDescriptorCollection
            // subtype.
            XafPropertyDescriptorCollection pdc = (XafPropertyDescriptorCollection)GetItemProperties(null);
            // Matches are gathered first and removed in a second loop, so the collection is never
            // changed while it is being enumerated.
            List<PropertyDescriptor> markers = new List<PropertyDescriptor>();
            foreach(PropertyDescriptor pd in pdc) {
                if (pd.Name.EndsWith("!", StringComparison.InvariantCultureIgnoreCase)) { 
                    markers.Add(pd);
                }
            }
            foreach(PropertyDescriptor pd in markers) {
                pdc.Remove(pd);
            }
        }
        protected override XafPropertyDescriptorCollection CreatePropertyDescriptorCollection(ITypeInfo pdcTypeInfo) {
            return new RichTextPropertyDescriptorCollection(pdcTypeInfo);
        }
    }
    class RichTextPropertyDescriptorCollection : XafPropertyDescriptorCollection { 
        public RichTextPropertyDescriptorCollection(ITypeInfo typeInfo) : base(typeInfo) { }
        protected override XafPropertyDescriptor CreatePropertyDescriptorCore(IMemberInfo memberInfo, string name) {
            XafPropertyDescriptor res;
            // Nullable members are unwrapped first, so a nullable enum such as MyEnum? is tested
            // as MyEnum and also gets the caption descriptor.
            Type propertyType = memberInfo.MemberTypeInfo.IsNullable ? Nullable.GetUnderlyingType(memberInfo.MemberType) : memberInfo.MemberType;
            if (propertyType.IsEnum) {
                res = new EnumXafPropertyDescriptor(memberInfo, name);
            }
            else {
                res = new XafPropertyDescriptor(memberInfo, name);
            }
            return res;
        }
    }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public class EnumXafPropertyDescriptor : XafPropertyDescriptor {
        EnumDescriptor enumDescriptor;
        public EnumXafPropertyDescriptor(IMemberInfo memberInfo, string name) : base(memberInfo, name) {
            // GetUnderlyingType returns null for non-nullable types; the coalesce then falls back
            // to the member type itself.
            enumDescriptor = new EnumDescriptor(Nullable.GetUnderlyingType(memberInfo.MemberType) ?? memberInfo.MemberType);
        }
        /// <summary>
        /// Reads return the enum value's display caption rather than the value. A nullable member
        /// therefore reports its caption whenever a value is set.
        /// </summary>
        public override object GetValue(object obj) {
            return enumDescriptor.GetCaption(MemberInfo.GetValue(obj));
        }
    }
}
