/// <summary>
/// Enumerates thirteen values, numbered implicitly from zero in declaration order.
/// </summary>
public enum BillboardType
{
	Coconut ,
	NaughtyKitties ,
	OneTapHero ,
	MovieAD ,
	SodaWorld ,
	Designer ,
	HomeBehind ,
	TaoBao ,
	FanXiao ,
	Shio ,
	EggXEgg ,
	MonsterChef ,
	Opps2 ,
}
