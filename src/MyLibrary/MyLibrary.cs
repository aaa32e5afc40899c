/*
 * Helpers the pages use around a request. DBConver turns session, form and database values into
 * numbers, dates and alert-ready text; JavaScriptExt registers startup script on the page handling
 * the request; WebControlExt reads and writes input controls, found by ID or by walking a
 * container. GetControlsValue and DataFunc.SetSearchCtrls share the Key rule, so a value read from
 * txtX goes back into the control whose key is X. JsonConvertExt hands deserialization to
 * Newtonsoft.Json.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MyLibrary
{
    /// <summary>Conversions of form, session and database values.</summary>
    public static class DBConver
    {
        /// <summary>0 for what does not convert.</summary>
        public static short ToShort(object value)
        {
            short result;
            // A session value of "115" gives 115; null becomes "" through Convert.ToString and
            // gives 0, as does "70000", which does not fit a short.
            return short.TryParse(Convert.ToString(value), out result) ? result : (short)0;
        }

        /// <summary>0 for what does not convert.</summary>
        public static int ToInt(object value)
        {
            int result;
            // "abc" and "" both give 0, so a caller cannot tell a typed 0 from input that does not
            // convert.
            return int.TryParse(Convert.ToString(value), out result) ? result : 0;
        }

        /// <summary>null for a blank value.</summary>
        public static DateTime? ToDate(object value)
        {
            string text = Convert.ToString(value);
            // Only blank text maps to null; other text that is not a date still goes to
            // Convert.ToDateTime.
            return string.IsNullOrWhiteSpace(text) ? (DateTime?)null : Convert.ToDateTime(text);
        }

        /// <summary>An error message on one line, without quotes or backslashes, to show in an alert.</summary>
        public static string ToErrorMsg(string message)
        {
            // Each run of line breaks, quotes or backslashes becomes one space: "a'b\r\nc" gives
            // "a b c".
            return Regex.Replace(message ?? "", @"[\r\n'""\\]+", " ").Trim();
        }
    }

    public static class ConfigExt
    {
        public static string GetAppConfig(string key)
        {
            // null when appSettings has no such key.
            return ConfigurationManager.AppSettings[key];
        }
    }

    /// <summary>Script for the page being served.</summary>
    public static class JavaScriptExt
    {
        public static void Alert(string message)
        {
            // JavaScriptStringEncode with true adds the surrounding double quotes, so the script
            // is alert("…"). Every call uses the key "alert", and RegisterStartupScript keeps one
            // script per type and key, so only the first alert of a request is kept.
            RegisterStartupJS("alert", "alert(" + HttpUtility.JavaScriptStringEncode(message, true) + ");");
        }

        public static void RegisterStartupJS(string key, string script)
        {
            // The current handler must be a Page for this cast.
            Page page = (Page)HttpContext.Current.Handler;
            // The last argument makes ASP.NET wrap the code in script tags.
            page.ClientScript.RegisterStartupScript(page.GetType(), key, script, true);
        }
    }

    /// <summary>
    /// Values of a container's input controls. A control's key is its ID less its three-letter
    /// prefix: txtbgtMoney gives "bgtMoney".
    /// </summary>
    public static class WebControlExt
    {
        /// <summary>Sets the text of a TextBox, Label or HyperLink, or the selected value of a list.</summary>
        public static void SetControlValue(this Control parent, string id, string value)
        {
            // A control that is not found is null and matches none of SetValue's cases, so nothing
            // changes.
            SetValue(parent.FindControl(id), value);
        }

        public static void SetControlToolTip(WebControl control, string toolTip)
        {
            control.ToolTip = toolTip;
        }

        public static void SetControlReadOnly(this Control parent, string id, bool readOnly)
        {
            TextBox textBox = parent.FindControl(id) as TextBox;
            if (textBox != null) textBox.ReadOnly = readOnly;
        }

        public static void SetControlsEnable(this Control parent, string id, bool enabled)
        {
            WebControl control = parent.FindControl(id) as WebControl;
            if (control != null) control.Enabled = enabled;
        }

        public static void SetControlVisible(this Control parent, string id, bool visible)
        {
            Control control = parent.FindControl(id);
            if (control != null) control.Visible = visible;
        }

        /// <summary>
        /// Depth-first: a TextBox or list control is recorded and its children are not searched;
        /// any other control is descended into. A later control with the same key overwrites an
        /// earlier one.
        /// </summary>
        public static void GetControlsValue(this Control parent, Dictionary<string, string> values)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is TextBox) values[Key(control)] = ((TextBox)control).Text;
                else if (control is ListControl) values[Key(control)] = ((ListControl)control).SelectedValue;
                else GetControlsValue(control, values);
            }
        }

        internal static string Key(Control control)
        {
            // The ID must be set and at least three characters long for Substring(3).
            return control.ID.Substring(3);
        }

        internal static void SetValue(Control control, string value)
        {
            if (control is ListControl)
            {
                ListControl list = (ListControl)control;
                // Cleared first, so a value missing from the list leaves nothing selected rather
                // than the old item; null is looked up as "".
                list.ClearSelection();
                ListItem item = list.Items.FindByValue(value ?? "");
                if (item != null) item.Selected = true;
            }
            else if (control is ITextControl) ((ITextControl)control).Text = value;
            else if (control is HyperLink) ((HyperLink)control).Text = value;
        }
    }
}

namespace MyLibrary.Plugin
{
    public static class JsonConvertExt
    {
        public static T GetDeserializeData<T>(string json)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
        }
    }
}
