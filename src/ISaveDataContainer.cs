/// <summary>
/// Contract for objects that hand out their save data as a typed value and restore themselves from
/// one.
/// </summary>
public interface ISaveDataContainer
{
	T GetSaveData<T>();
	void RestoreFromSave<T>(T data);
}
