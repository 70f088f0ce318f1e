public class MyFrdMng : Singleton<MyFrdMng>
{
    MyFrd frds = new MyFrd();
    public MyFrd Value { get { return frds; } }

    /// <summary>
    /// 친구 정보를 시리얼라이즈된 파일로부터 읽어옴
    /// </summary>
    public void Load()
    {
        frds = SaveLoadMng.LoadMyFrd();

        // A new file is written at once. Only loaded data goes through VersionUpgrade.
        if (frds == null)
        {
            frds = new MyFrd();

			Save();

			return;
        }

        frds.VersionUpgrade();
    }

    /// <summary>
    /// 실시간으로 게임 정보를 시리얼라이즈하여 파일 저장
    /// </summary>
    public void Save()
    {
        SaveLoadMng.SaveMyFrd(Value);
    }
}
