/// <summary>
/// Declares no members, so the panel does only what BaseMonoBehaviour does.
/// </summary>
public class LoadingPanelController : BaseMonoBehaviour
{
}
