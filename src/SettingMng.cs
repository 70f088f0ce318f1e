using UnityEngine;

/// <summary>
/// 세팅값 관련 함수
/// </summary>
public class SettingMng : Singleton<SettingMng>
{
    private SettingInfo setting;

    public SettingInfo Value { get { return setting; } }

    /// <summary>
    /// 세이브된 세팅 정보를 시리얼라이즈된 파일로부터 읽어옴
    /// </summary>
    public void Load()
    {
        setting = SaveLoadMng.LoadSetting();

        // 최초 세팅값 설정
        if (setting == null)
        {
            // Defaults are written at once so later loads find a file.
            setting = new SettingInfo(true, 0, true);

            Save();
        }
    }

    /// <summary>
    /// 실시간으로 세팅 정보를 시리얼라이즈하여 파일 저장
    /// </summary>
    public void Save()
    {
        SaveLoadMng.SaveSetting(Value);
    }
}
