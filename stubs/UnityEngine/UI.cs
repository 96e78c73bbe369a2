// Stand-in for Unity's UI (UnityEngine.UI): InputField and Text hold a text, printed when it is set.
namespace UnityEngine.UI
{
    public class UIBehaviour : MonoBehaviour
    {
        string value = "";

        public string text
        {
            get { return value; }
            set
            {
                this.value = value;
                Debug.Log(gameObject.name + ": " + value);
            }
        }
    }

    public class InputField : UIBehaviour { }

    public class Text : UIBehaviour { }
}
