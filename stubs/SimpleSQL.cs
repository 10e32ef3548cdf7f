// Stand-in for the SimpleSQL database asset: Common holds a SimpleSQLManager and calls nothing on it.
namespace SimpleSQL {
	public class SimpleSQLManager : UnityEngine.MonoBehaviour {
	}
}
