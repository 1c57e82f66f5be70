// Stand-in for the add-in's remote web service: the menu that GET /v2/excel/menu answers, with
// entry URLs at the stand-in's own address.
using System.Collections.Generic;

namespace veltaRia.stubs
{
    public partial class Service
    {
        private Dictionary<string, object> menu()
        {
            Dictionary<string, object> lMenu = new Dictionary<string, object>();
            object[] lUpperResponses = { response("upper", "Upper case", 0, "string"), response("length", "Length", 1, "int") };
            object[] lYesNo = { conversion("1", "yes"), conversion("0", "no") };

            this.addEntry(lMenu, 1, 0, "Text", "group", "", "", 0, new object[0], new object[0], new object[0]);
            this.addEntry(lMenu, 2, 1, "Upper case", "transformation", "/transform", "POST", 2, new object[] { fixedInput("operation", "upper") },
                new object[] { input("text", "The text to convert", true, 1, 0, label("Text", 0, null, "selection")) }, lUpperResponses);
            this.addEntry(lMenu, 3, 1, "Join with second value", "transformation", "/transform", "POST", 2, new object[] { fixedInput("operation", "upper") },
                new object[] { input("text", "The text and a second value to join it with", true, 1, 0, label("Text", 0, null, "selection"),
                    label("Second value", 1, new Dictionary<string, string> { { "column", "C" }, { "text", "Smith" } }, "column", "text")) }, lUpperResponses);
            this.addEntry(lMenu, 4, 0, "E-mail", "group", "", "", 0, new object[0], new object[0], new object[0]);
            Dictionary<string, object> lDomain = response("domain", "domain", 1, "string");
            lDomain["prefix"] = "@";
            Dictionary<string, object> lHelp = response("help", "Help", 2, "string");
            lHelp["hyperlink"] = this.BaseUrl + "/help/email";
            Dictionary<string, object> lValid = response("valid", "Valid", 0, "string");
            lValid["convert_value"] = lYesNo;
            this.addEntry(lMenu, 5, 4, "Check e-mail address", "transformation", "/transform", "POST", 2, new object[] { fixedInput("operation", "email") },
                new object[] { input("email", "The e-mail address", true, 3, 254, label("E-mail address", 0, null, "selection")) },
                new object[] { lValid, response("user", "Address", 1, "string"), lDomain, lHelp });
            this.addEntry(lMenu, 6, 0, "Tools", "group", "", "", 0, new object[0], new object[0], new object[0]);
            Dictionary<string, object> lDuplicate = response("duplicate", "Duplicate", 1, "string");
            lDuplicate["convert_value"] = lYesNo;
            this.addEntry(lMenu, 7, 6, "Find duplicates", "dedup", "/dedup", "POST", 100, new object[] { fixedInput("matrix", "exact") },
                new object[] { input("text", "The values to compare", true, 1, 0, label("Value", 0, null, "selection"),
                    label("Additional column", 1, new Dictionary<string, string> { { "column", "B" } }, "column")) },
                new object[] { response("group", "Group", 0, "int"), lDuplicate });
            this.addEntry(lMenu, 8, 6, "Open portal", "browser", "/portal", "GET", 0, new object[0], new object[0], new object[0]);
            return lMenu;
        }

        private void addEntry(Dictionary<string, object> pMenu, int pId, int pParentId, string pLabel, string pAction, string pRoute, string pMethod, int pMaxBatchSize, object[] pFixedInput, object[] pInput, object[] pResponse)
        {
            pMenu[pId.ToString()] = new Dictionary<string, object>
            {
                { "id", pId }, { "parent_id", pParentId }, { "order", pId }, { "name", pAction + "_" + pId }, { "label", pLabel },
                { "url", pRoute.Length > 0 ? this.BaseUrl + pRoute : "" }, { "method", pMethod }, { "action", pAction }, { "max_batch_size", pMaxBatchSize },
                { "fixed_input", pFixedInput }, { "input", pInput }, { "response", pResponse }
            };
        }

        private static Dictionary<string, object> fixedInput(string pName, string pValue)
        {
            return new Dictionary<string, object> { { "name", pName }, { "value", pValue } };
        }

        private static Dictionary<string, object> input(string pName, string pDescription, bool pRequired, int pMin, int pMax, params object[] pLabels)
        {
            return new Dictionary<string, object> { { "name", pName }, { "labels", pLabels }, { "description", pDescription }, { "required", pRequired }, { "min", pMin }, { "max", pMax }, { "data_type", "string" } };
        }

        private static Dictionary<string, object> label(string pLabel, int pOrder, Dictionary<string, string> pExamples, params string[] pInputTypes)
        {
            return new Dictionary<string, object> { { "label", pLabel }, { "order", pOrder }, { "input_types", pInputTypes }, { "examples", pExamples ?? new Dictionary<string, string>() } };
        }

        private static Dictionary<string, object> response(string pName, string pLabel, int pColumnIndex, string pDataType)
        {
            return new Dictionary<string, object>
            {
                { "name", pName }, { "label", pLabel }, { "display_column", true }, { "column_index", pColumnIndex }, { "order_in_column", 0 },
                { "prefix", "" }, { "suffix", "" }, { "display_newlines", false }, { "convert_value", new object[0] }, { "hyperlink", "" }, { "data_type", pDataType }
            };
        }

        private static Dictionary<string, object> conversion(string pFrom, string pTo)
        {
            return new Dictionary<string, object> { { "from", pFrom }, { "to", pTo } };
        }
    }
}
