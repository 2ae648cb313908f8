/// <summary>
/// Widget names of the doctor detail and dispatch screens; each is the widget's own name.
/// </summary>
public class WidgetName
{
    public const string Container = "Container";
    public const string Doctor = "Doctor";
    public const string PropertyField = "PropertyField";
    public const string SkilledField = "SkilledField";
    public const string barTrainCoolfown = "barTrainCoolfown";
    public const string btnAdd = "btnAdd";
    public const string btnChangeClothes = "btnChangeClothes";
    public const string btnFire = "btnFire";
    public const string btnHireNew = "btnHireNew";
    public const string btnInRest = "btnInRest";
    public const string btnLeftOne = "btnLeftOne";
    public const string btnLeftRoom = "btnLeftRoom";
    public const string btnReturn = "btnReturn";
    public const string btnRightOne = "btnRightOne";
    public const string btnRightRoom = "btnRightRoom";
    public const string btnSelect = "btnSelect";
    public const string btnSortL = "btnSortL";
    public const string btnSortR = "btnSortR";
    public const string btnTraining = "btnTraining";
    public const string btnUnselect = "btnUnselect";
    public const string flashHireNew = "flashHireNew";
    public const string infoPage1 = "infoPage1";
    public const string infoPage2 = "infoPage2";
    public const string infoPage3 = "infoPage3";
    public const string lockDoctor = "lockDoctor";
    public const string ticketClothes = "ticketClothes";
    public const string ticketDot = "ticketDot";
    public const string ticketNum = "ticketNum";
    public const string ticketSpr = "ticketSpr";
    public const string txtFreeSpeedUpFlag = "txtFreeSpeedUpFlag";
    public const string txtHintValueIncomeButter = "txtHintValueIncomeButter";
    public const string txtHintValueIncomeCoin = "txtHintValueIncomeCoin";
    public const string txtHintValueMisdiagnosisRate = "txtHintValueMisdiagnosisRate";
    public const string txtHintValueTharapyTime = "txtHintValueTharapyTime";
    public const string txtHintValueTharapyTimeMax = "txtHintValueTharapyTimeMax";
    public const string txtHintValueWorkingTime = "txtHintValueWorkingTime";
    public const string txtIncomeButter = "txtIncomeButter";
    public const string txtIncomeCoin = "txtIncomeCoin";
    public const string txtMinTharapyTime = "txtMinTharapyTime";
    public const string txtMinTharapyTimeMax = "txtMinTharapyTimeMax";
    public const string txtMisdiagnosisRate = "txtMisdiagnosisRate";
    public const string txtReturn = "txtReturn";
    public const string txtSickroom = "txtSickroom";
    public const string txtSortType = "txtSortType";
    public const string txtTrainCooldownTime = "txtTrainCooldownTime";
    public const string txtWorkingTime = "txtWorkingTime";
    public const string unlockDoctor = "unlockDoctor";
}
