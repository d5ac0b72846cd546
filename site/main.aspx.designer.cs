#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    ///main 的
    ///</summary>
    public partial class main {
        
        /// <summary>
        ///lbl_title 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Label lbl_title;
        
        /// <summary>
        ///lbl_titledetail 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Label lbl_titledetail;
        
        /// <summary>
        ///instruction 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl instruction;
        
        /// <summary>
        ///GridStatus 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.GridView GridStatus;
        
        /// <summary>
        ///lblNoData 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Label lblNoData;
        
        /// <summary>
        ///csrsResetKiosks 控件。
        ///</summary>
        /// <remarks>
        ///自动生成的字段。
        ///要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        ///</remarks>
        protected global::CtrlStatusResetSelector csrsResetKiosks;
        
        /// <summary>
        ///Profile 属性。
        ///</summary>
        protected new System.Web.Profile.DefaultProfile Profile {
            // Casts the request's profile to the default profile type, so any profile properties
            // the page reads come from the base profile with no custom fields.
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        ///ApplicationInstance 属性。
        ///</summary>
        protected new ASP.global_asax ApplicationInstance {
            // The cast assumes the running application object is the site's global class; another
            // application type would make this getter throw.
            get {
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
    }
}

#pragma warning restore 1591
