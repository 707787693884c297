// Windows WMI (System.Management) yerine gecen stand-in.
// Sadece Windows disi derlemede kullanilir: WQL sorgularini STUB_MACHINE
// klasorundeki wmi.txt dosyasindan cevaplar; dosya her sorguda yeniden okunur.
// Sadece PCKontrol.cs'in cagirdigi uyeler vardir.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    /// <summary>
    /// Imitates System.Management by answering WQL queries from a wmi.txt file under the
    /// STUB_MACHINE directory, with no connection to a WMI service. The searcher splits the query
    /// into tokens and keeps each file object whose namespace equals the scope path and whose class
    /// follows FROM. Kosul then filters those objects by the WHERE tokens.
    /// </summary>
    public class ManagementScope
    {
        internal string Yol;
        public ManagementScope(string path) { Yol = path; }
    }

    public class ObjectQuery
    {
        internal string Metin;
        public ObjectQuery(string query) { Metin = query; }
    }

    public class ManagementBaseObject
    {
        internal string Ns, Sinif;
        internal Dictionary<string, object> Degerler = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        // Ornekte olmayan ozellik null okunur
        public object this[string propertyName]
        {
            // Unlike System.Management, which throws ManagementException for a name that is not a
            // property of the class, this stub returns null.
            get { object v; return Degerler.TryGetValue(propertyName, out v) ? v : null; }
        }
    }

    public class ManagementObject : ManagementBaseObject { }

    public class ManagementObjectCollection : IEnumerable
    {
        internal List<ManagementObject> Liste = new List<ManagementObject>();
        public IEnumerator GetEnumerator() { return Liste.GetEnumerator(); }
    }

    public class ManagementObjectSearcher
    {
        ManagementScope kapsam;
        ObjectQuery sorgu;
        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query) { kapsam = scope; sorgu = query; }

        // SELECT <liste veya *> FROM <Sinif> [WHERE <kosul>]; eslesen ornegin tum ozellikleri doner
        public ManagementObjectCollection Get()
        {
            List<string> t = new List<string>();
            foreach (Match m in Regex.Matches(sorgu.Metin, @"'[^']*'|<>|>=|[=(),*]|[^\s=<>(),*']+")) t.Add(m.Value);
            int from = t.FindIndex(x => x.Equals("FROM", StringComparison.OrdinalIgnoreCase));
            string sinif = t[from + 1];
            bool where = t.Count > from + 2 && t[from + 2].Equals("WHERE", StringComparison.OrdinalIgnoreCase);
            ManagementObjectCollection r = new ManagementObjectCollection();
            foreach (ManagementObject o in Oku())
            {
                if (!o.Ns.Equals(kapsam.Yol, StringComparison.OrdinalIgnoreCase) || !o.Sinif.Equals(sinif, StringComparison.OrdinalIgnoreCase)) continue;
                if (!where || new Kosul(t, from + 3, o).Veya()) r.Liste.Add(o);
            }
            return r;
        }

        static readonly Dictionary<string, Type> Tipler = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
        {
            { "string", typeof(string) }, { "datetime", typeof(string) }, { "boolean", typeof(bool) },
            { "uint8", typeof(byte) }, { "uint16", typeof(ushort) }, { "uint32", typeof(uint) }, { "uint64", typeof(ulong) }
        };

        // wmi.txt: [<namespace> <Sinif>] bir ornek baslatir, altinda "<cimtip> <Ozellik> = <deger>" satirlari
        static List<ManagementObject> Oku()
        {
            List<ManagementObject> r = new List<ManagementObject>();
            string dir = Environment.GetEnvironmentVariable("STUB_MACHINE");
            if (dir == null || !File.Exists(Path.Combine(dir, "wmi.txt"))) return r;
            ManagementObject o = null;
            foreach (string ham in File.ReadAllLines(Path.Combine(dir, "wmi.txt")))
            {
                string s = ham.Trim();
                if (s == "" || s.StartsWith("#")) continue;
                if (s.StartsWith("["))
                {
                    string[] b = s.Trim('[', ']').Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    o = new ManagementObject { Ns = b[0], Sinif = b[1] };
                    r.Add(o);
                    continue;
                }
                int esit = s.IndexOf('=');
                string[] sol = s.Substring(0, esit).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                o.Degerler[sol[1]] = Deger(sol[0], s.Substring(esit + 1).Trim());
            }
            return r;
        }

        // CIM tipini System.Management'in verdigi .NET tipine cevirir; diziler bosluklu
        static object Deger(string tip, string s)
        {
            bool dizi = tip.EndsWith("[]");
            Type t = Tipler[dizi ? tip.Substring(0, tip.Length - 2) : tip];
            if (!dizi) return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
            string[] p = s.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Array a = Array.CreateInstance(t, p.Length);
            for (int i = 0; i < p.Length; i++) a.SetValue(Convert.ChangeType(p[i], t, CultureInfo.InvariantCulture), i);
            return a;
        }
    }

    // WHERE kosulu: =, <>, >=, LIKE, IS NOT NULL, AND, OR ve parantez
    class Kosul
    {
        List<string> t; int i; ManagementBaseObject o;
        public Kosul(List<string> tokenler, int bas, ManagementBaseObject ornek) { t = tokenler; i = bas; o = ornek; }

        bool Bu(string k) { return i < t.Count && t[i].Equals(k, StringComparison.OrdinalIgnoreCase); }

        public bool Veya()
        {
            bool r = Ve();
            while (Bu("OR")) { i++; r = Ve() | r; }
            return r;
        }

        bool Ve()
        {
            bool r = Terim();
            while (Bu("AND")) { i++; r = Terim() & r; }
            return r;
        }

        bool Terim()
        {
            if (Bu("(")) { i++; bool r = Veya(); i++; return r; }
            object v = o[t[i++]];
            string op = t[i++].ToUpperInvariant();
            if (op == "IS") { i += 2; return v != null; } // IS NOT NULL
            string lit = t[i++].Trim('\'');
            if (v == null) return false;
            // Only % acts as a wildcard here; the WQL wildcards _ and [...] are matched literally,
            // unlike in WMI.
            if (op == "LIKE") return Regex.IsMatch(v.ToString(), "^" + Regex.Escape(lit).Replace("%", ".*") + "$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            int k;
            if (v is string) k = string.Compare((string)v, lit, StringComparison.OrdinalIgnoreCase);
            else if (v is bool) k = ((bool)v).CompareTo(bool.Parse(lit));
            else k = Convert.ToDecimal(v).CompareTo(decimal.Parse(lit, CultureInfo.InvariantCulture));
            if (op == "=") return k == 0;
            if (op == "<>") return k != 0;
            if (op == ">=") return k >= 0;
            throw new NotSupportedException("WQL operatoru: " + op);
        }
    }
}
