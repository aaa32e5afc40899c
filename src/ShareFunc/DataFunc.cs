using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MyLibrary;

namespace ShareFunc
{
    /// <summary>A page's search controls and the values it checks before saving.</summary>
    public static class DataFunc
    {
        /// <summary>Keeps the panel's search controls under their keys without the three-letter prefix.</summary>
        public static void SetSearchValue(Dictionary<string, string> searchValue, Panel panel, string year)
        {
            panel.GetControlsValue(searchValue);
        }

        /// <summary>Puts the kept search back into the controls it was read from.</summary>
        public static void SetSearchCtrls(ControlCollection controls, Dictionary<string, string> searchValue)
        {
            foreach (Control control in controls)
            {
                string value;
                if ((control is TextBox || control is ListControl) && searchValue.TryGetValue(WebControlExt.Key(control), out value))
                    WebControlExt.SetValue(control, value);
                else SetSearchCtrls(control.Controls, searchValue);
            }
        }

        public static void ClearCtrlsData(ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                if (control is TextBox) ((TextBox)control).Text = "";
                else if (control is ListControl) ((ListControl)control).ClearSelection();
                else ClearCtrlsData(control.Controls);
            }
        }

        /// <summary>Alerts and returns false when a "required" value is blank.</summary>
        public static bool CheckValue(string value, string fieldName, string rule, string format)
        {
            if (rule == "required" && string.IsNullOrWhiteSpace(value))
            {
                JavaScriptExt.Alert(fieldName + "不可空白！");
                return false;
            }
            return true;
        }
    }
}

namespace ToolsFun
{
    public static class WebMsgFun
    {
        /// <summary>Writes the alert into the response itself, for a page that ends the response next.</summary>
        public static void Show(string message)
        {
            HttpContext.Current.Response.Write("<script>alert(" + HttpUtility.JavaScriptStringEncode(message, true) + ");</script>");
        }
    }
}
