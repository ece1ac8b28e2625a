/*
 * Rewrites hyperlink targets in a rich edit document so that only links with allowed schemes keep
 * a real target. Each target is trimmed and parsed. A relative target is resolved against the base
 * URI, and any scheme outside the allowed set is replaced with about:blank. The walk covers the
 * main document first, then the primary, first, odd and even headers and footers of each section.
 * Every sub-document visited is also searched for text boxes inside shapes, and those are
 * processed recursively. Each sub-document is edited inside a BeginUpdate/EndUpdate pair, and each
 * header or footer inside its section's begin/end update calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.ExpressApp.Office.Internal {
    [
    EditorBrowsable(EditorBrowsableState.Never),
    Browsable(false)
    ]
    public class RichEditHyperLinkSanitizer {
        /// <summary>
        /// Resolves relative targets, so it must be an absolute URI whenever
        /// ConvertRelativeHyperLinksToAbsolute is true and a relative link is met.
        /// </summary>
        private Uri baseUri;

        public const string SanitizedUrl = "about:blank";

        /// <summary>
        /// When false, GetAbsoluteUri returns null for relative targets, IsAllowedScheme rejects
        /// null, and such links become about:blank.
        /// </summary>
        public bool ConvertRelativeHyperLinksToAbsolute { get; set; } = true;

        /// <summary>
        /// Matching in IsAllowedScheme ignores case regardless of the set's comparer, so a target
        /// parsed with scheme "HTTPS" still passes.
        /// </summary>
        public HashSet<string> AllowedHyperLinkSchemes { get; set; } = new HashSet<string>() { Uri.UriSchemeHttp, Uri.UriSchemeHttps, Uri.UriSchemeMailto, "tel" };


        public RichEditHyperLinkSanitizer(Uri baseUrl) {
            baseUri = baseUrl;
        }

        public void UpdateJavaScriptHyperLinks(IRichEditDocumentServer docServer) {
            // An empty allowed set allows no scheme, so every link is blanked.
            var document = docServer.Document;
            UpdateSubDocument(document);

            foreach(Section section in document.Sections) {
                UpdateSectionHeaderFooter(section, HeaderFooterType.Primary);
                UpdateSectionHeaderFooter(section, HeaderFooterType.First);
                UpdateSectionHeaderFooter(section, HeaderFooterType.Odd);
                UpdateSectionHeaderFooter(section, HeaderFooterType.Even);
            }
        }
        /// <summary>
        /// Existence is checked first so that only headers and footers the section already has are
        /// opened for editing.
        /// </summary>
        void UpdateSectionHeaderFooter(Section section, HeaderFooterType type) {
            if(section.HasHeader(type)) {
                var header = section.BeginUpdateHeader(type);
                UpdateSubDocument(header);
                section.EndUpdateHeader(header);
            }
            if(section.HasFooter(type)) {
                var footer = section.BeginUpdateFooter(type);
                UpdateSubDocument(footer);
                section.EndUpdateFooter(footer);
            }
        }
		void UpdateSubDocument(SubDocument document) {
            document.BeginUpdate();
            UpdateHyperlinks(document.Hyperlinks);
            // A text box holds its own sub-document with its own hyperlinks and shapes, so
            // recursion reaches text boxes nested at any depth.
            foreach(var shape in document.Shapes) {
                if(shape.ShapeFormat != null && shape.ShapeFormat.TextBox != null) {
                    UpdateSubDocument(shape.ShapeFormat.TextBox.Document);
                }
            }
            document.EndUpdate();
        }        
		void UpdateHyperlinks(HyperlinkCollection hyperlinks) {
            foreach(Hyperlink hyperlink in hyperlinks) {
                UpdateHyperlink(hyperlink);
            }
        }
		/// <summary>
		/// A link without a target is left as is. Trimming first means surrounding whitespace never
		/// hides the scheme from parsing.
		/// </summary>
		void UpdateHyperlink(Hyperlink hyperlink) {
            if(hyperlink.NavigateUri is null)
                return;
            string navigateUrl = hyperlink.NavigateUri.Trim();
            hyperlink.NavigateUri = ConvertToAbsoluteUrl(navigateUrl);
        }

        /// <summary>
        /// Three outcomes are possible. Text that cannot be parsed gives null. A disallowed or
        /// unresolvable link gives SanitizedUrl. Otherwise the absolute form is returned, so a
        /// relative "docs/a.html" comes back as that path joined to the base URI.
        /// </summary>
        string ConvertToAbsoluteUrl(string url) {
            // We need to sanitize every url because there are alot more schemes than just http, mailto etc.
            // Such as javascript or data that might contain XSS vulnerabilities.

            if(!Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out var uri)) {
                // The null becomes the link's new target; it is not replaced with SanitizedUrl.
                return null;
            }

            var absoluteUrl = GetAbsoluteUri(uri);
            if(!IsAllowedScheme(absoluteUrl)) {
                return SanitizedUrl;
            }

            return absoluteUrl.AbsoluteUri;
        }

        bool IsAllowedScheme(Uri uri) {
            // A null URI counts as disallowed, which is how relative links are blanked when
            // conversion is off.
            return uri != null && AllowedHyperLinkSchemes.Any(s => string.Equals(s, uri.Scheme, StringComparison.OrdinalIgnoreCase));
        }

        Uri GetAbsoluteUri(Uri uri) {
            if(uri.IsAbsoluteUri) {
                return uri;
            }

            if(!ConvertRelativeHyperLinksToAbsolute) {
                return null;
            }

            // Uri(Uri, Uri) combines the two following relative-reference rules, so "../x" climbs
            // one segment above the base URI's directory.
            return new Uri(baseUri, uri);
        }
    }
}
