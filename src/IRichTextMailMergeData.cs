using System;

namespace DevExpress.ExpressApp.Office {
    /// <summary>
    /// A mail-merge template: the named document that objects of DataType are shown in.
    /// </summary>
    public interface IRichTextMailMergeData {
        string Name { get; }
        Type DataType { get; }
    }
}
