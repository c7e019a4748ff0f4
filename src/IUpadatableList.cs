/// <summary>
/// A store list that RestAreaManager refreshes with the "UpdateList" message.
/// </summary>
public interface IUpadatableList
{
	void UpdateList();
}
