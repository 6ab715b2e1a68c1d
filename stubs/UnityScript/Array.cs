// Stand-in for UnityScript's runtime array (UnityScript.Lang.Array): built from values and
// turned into a typed array, the only use the spawner makes of it.
namespace UnityScript.Lang
{
    public class Array
    {
        private readonly object[] items;

        public Array(object[] items)
        {
            this.items = items;
        }

        public System.Array ToBuiltin(System.Type type)
        {
            System.Array result = System.Array.CreateInstance(type, items.Length);
            for (int i = 0; i < items.Length; i++)
                result.SetValue(System.Convert.ChangeType(items[i], type, System.Globalization.CultureInfo.InvariantCulture), i);
            return result;
        }
    }
}
