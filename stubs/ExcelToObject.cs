// Stand-in for ExcelToObject: reads one sheet of an .xlsx file (through MiniExcel) into a list of
// objects. The sheet's first row names public fields of T; each later non-empty row becomes one T.
// Columns that name no field are ignored, and fields with no column (or an empty cell) keep their default.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using MiniExcelLibs;

namespace ExcelToObject
{
    public class ExcelReader
    {
        private readonly string path;

        public ExcelReader(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            this.path = path;
        }

        public List<T> ReadList<T>(string sheetName) where T : new()
        {
            Dictionary<string, FieldInfo> fields = new Dictionary<string, FieldInfo>();
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
                fields[f.Name] = f;

            List<T> list = new List<T>();
            int rowNumber = 1; // the header row
            foreach (object row in MiniExcel.Query(path, useHeaderRow: true, sheetName: sheetName))
            {
                rowNumber++;
                IDictionary<string, object> cells = (IDictionary<string, object>)row;
                bool empty = true;
                foreach (object v in cells.Values)
                    if (v != null && !(v is string && ((string)v).Trim().Length == 0)) { empty = false; break; }
                if (empty) continue;

                T item = new T();
                object boxed = item; // so that struct types are filled too
                foreach (KeyValuePair<string, object> cell in cells)
                {
                    FieldInfo field;
                    if (cell.Key == null || !fields.TryGetValue(cell.Key.Trim(), out field)) continue;
                    if (cell.Value == null || (cell.Value is string && ((string)cell.Value).Length == 0)) continue;
                    try
                    {
                        field.SetValue(boxed, Convert(cell.Value, field.FieldType));
                    }
                    catch (Exception e)
                    {
                        throw new FormatException(string.Format("{0}, sheet '{1}', row {2}, column '{3}': cannot turn '{4}' into {5}: {6}",
                            path, sheetName, rowNumber, cell.Key, cell.Value, field.FieldType.Name, e.Message), e);
                    }
                }
                list.Add((T)boxed);
            }
            return list;
        }

        private static object Convert(object value, Type type)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            bool isNumber = value is double || value is float || value is decimal || value is int || value is long;
            string text = value is string ? ((string)value).Trim() : null;

            if (type == typeof(string))
            {
                if (isNumber)
                {
                    double d = System.Convert.ToDouble(value, inv);
                    // whole numbers as plain digits (1200 -> "1200", 1E+20 -> "100000000000000000000")
                    if (!double.IsInfinity(d) && Math.Floor(d) == d) return new System.Numerics.BigInteger(d).ToString(inv);
                    return d.ToString("R", inv);
                }
                if (value is bool) return (bool)value ? "TRUE" : "FALSE";
                return System.Convert.ToString(value, inv);
            }
            if (type == typeof(bool))
            {
                if (value is bool) return value;
                if (isNumber) return System.Convert.ToDouble(value, inv) != 0;
                if (text == "1") return true;
                if (text == "0") return false;
                return bool.Parse(text); // true/false in any case
            }
            if (type.IsEnum)
            {
                if (isNumber) return Enum.ToObject(type, System.Convert.ToInt64(value, inv));
                return Enum.Parse(type, text ?? System.Convert.ToString(value, inv), false);
            }
            if (type == typeof(int))
            {
                if (text != null) return int.Parse(text, NumberStyles.Integer, inv);
                return System.Convert.ToInt32(value, inv);
            }
            if (type == typeof(float))
            {
                if (text != null) return float.Parse(text, NumberStyles.Float, inv);
                return System.Convert.ToSingle(value, inv);
            }
            return System.Convert.ChangeType(text ?? value, type, inv);
        }
    }
}
