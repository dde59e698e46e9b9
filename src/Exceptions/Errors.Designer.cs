namespace PRIRONOR.SDS.Client.Exceptions {
    /// <summary>
    ///   Класс ресурсов со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически средствами ResGen (в версии 16.0.0.0) с помощью такого средства, как ResGen
    // или Visual Studio.
    // Чтобы добавить или удалить член, измените свой файл ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Errors {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Errors() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PRIRONOR.SDS.Client.Exceptions.Errors", typeof(Errors).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурсов со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The document already exists: {0}:{1}..
        /// </summary>
        internal static string DocumentAlreadyExists {
            get {
                return ResourceManager.GetString("DocumentAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document {1} file not found for the role: {0}..
        /// </summary>
        internal static string DocumentFileNotFound {
            get {
                return ResourceManager.GetString("DocumentFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document not found: {0}..
        /// </summary>
        internal static string DocumentNotFound {
            get {
                return ResourceManager.GetString("DocumentNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to API did not return full JSON response to ACCEPT TAC session..
        /// </summary>
        internal static string EmptyResponseJsonExpected {
            get {
                return ResourceManager.GetString("EmptyResponseJsonExpected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file for the role already exists: {1}:{0}..
        /// </summary>
        internal static string FileRoleAlreadyExists {
            get {
                return ResourceManager.GetString("FileRoleAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to API error (400? unexpected). Please, report this error to a support with a copy of current log file..
        /// </summary>
        internal static string InternalServerError {
            get {
                return ResourceManager.GetString("InternalServerError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing file mime-type: &quot;{0}&quot;..
        /// </summary>
        internal static string InvalidFilePathMissingExtension {
            get {
                return ResourceManager.GetString("InvalidFilePathMissingExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expected file name is missing: &quot;{0}&quot;..
        /// </summary>
        internal static string InvalidFilePathMissingFile {
            get {
                return ResourceManager.GetString("InvalidFilePathMissingFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uknown file ext: &quot;{0}&quot;.
        /// </summary>
        internal static string InvalidFilePathUnknownExtension {
            get {
                return ResourceManager.GetString("InvalidFilePathUnknownExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid role name: &quot;{0}&quot;..
        /// </summary>
        internal static string InvalidRoleName {
            get {
                return ResourceManager.GetString("InvalidRoleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid value for tag &quot;{0}&quot;: &quot;{1}&quot;..
        /// </summary>
        internal static string InvalidTagValue {
            get {
                return ResourceManager.GetString("InvalidTagValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Limit to the length of the string {0}. Truncated.
        /// </summary>
        internal static string LimitTooBig {
            get {
                return ResourceManager.GetString("LimitTooBig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Requested TAC session not found: {0}..
        /// </summary>
        internal static string TacNotFound {
            get {
                return ResourceManager.GetString("TacNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TAC session already ended: {0}..
        /// </summary>
        internal static string TacSessionEnded {
            get {
                return ResourceManager.GetString("TacSessionEnded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unexpected response code: {0}..
        /// </summary>
        internal static string UnexpectedResponse {
            get {
                return ResourceManager.GetString("UnexpectedResponse", resourceCulture);
            }
        }
    }
}
