namespace Tree
{
	/// <summary>
	/// Kinds are grouped by TreeDecorType, and each group is closed by a *_count sentinel. Add a
	/// kind before its group's sentinel, and note that every later value shifts.
	/// </summary>
	public enum TreeDecorKind
	{
		toy_01, //convex figures candy
		toy_02, //pipes
		toy_03, //gold stars
		toy_04, //corals bowl
		toy_05, //deers
		toy_06, //gb men
		toy_07, //purple cabin
		toy_08, //rings
		toy_09, //pinguin
		toy_10, //gift box
		toy_11, //purple stars with rings
		toy_12, //another gb trees
		toy_13, //another gb snowflakes
		toy_14, //another gb balls
		toy_15, //gift box2
		toy_16, //sheep
		toy_17, //goldfish
		toy_18, //cabin
		toy_19, //corals whirl
		toy_20, //corals mitten
		toy_21, //sledge
		toy_22, //gift box3
		toy_23, //red toy
		toy_24, //babushka
		toy_25, //stars #2
		toy_26, //snowflake #2
		toy_27, //candy cane
		toy_28, //gingerman candle #1
		toy_29, //gingerman candle #2
		toy_30, //gingerman candle #3
		toy_31, //brilliant pink
		toy_32, //brilliant orange
		toy_33, //brilliant blue
		toy_34, //brilliant red
		toy_35, //brilliant purple
		toy_36, //brilliant yellow
		toy_37, //candle toy for purchase
		toy_38, //candle toy for gifts
		toy_39, //candle toy for quest
		toy_40, //corals rabbit
		toy_41, //gb nut
		toy_42, //hedgehog toy
		toy_43, //cow toy toy
		toy_44, //unicorn toy
		toy_45, //peacock toy
		toy_46, //zebra toy	
		toy_47, //brilliant coin toy
		toy_48, //brilliant heart toy
		toy_49, //brilliant rainbow toy
		toy_50, //brilliant 3d star
		toy_51, //brilliant coin toy 2
		toy_52, //brilliant heart toy 2
		toy_53, //brilliant rainbow toy 2
		toy_54, //brilliant 3d star 2
		toy_55, //brilliant coin toy 3
		toy_56, //brilliant heart toy 3
		toy_57, //brilliant rainbow toy 3
		toy_58, //brilliant 3d star 3
		toy_59, //brilliant raspbery toy
		toy_60, //brilliant peach toy
		toy_61, //gb pryanik toy
		toy_62, //superman
		toy_63, //flintstones
		toy_64, //hangman
		toy_65, //batman
		toy_66, //green women
		toy_67, //minion
		toy_68, //flash
		toy_69, //gingerbread neo
		toy_70, //harley quinn
		toy_71, //darth vader
		toy_72, //tie
		toy_73, //joker
		toy_74, //santaclaus
		toy_75, //turtul
		toy_76, //colt toy
		toy_77, //cowsman toy
		toy_78, //cat in boots
		toy_79, //jedi
		toy_80, //backet nut
		toy_81, //gb nightmare
		toy_82, //laser gun
		toy_83, //robin
		toy_84, //ocean skull
		toy_85, //gb toy
		toy_86, //holy candle
		toy_87, //gift box brilliant
		toy_88, //stormtrooper
		toy_89, //jungle skull
		toy_90, //gb viking
		toy_91, //ball
		toy_92, //rhombus
		toy_93, //pentagon
		toy_94, //hexagon
		toy_95, //heptagon
		toy_96, //olympic
		toy_97, //shtangist
		toy_98, //gb bun
		/// <summary>
		/// toys_count is 98 and equals the number of toys only because toy_01 starts at 0.
		/// </summary>
		toys_count,
		/// <summary>
		/// top_01 is 99, one past toys_count, so the number of tops is tops_count − toys_count − 1
		/// = 101 − 98 − 1 = 2.
		/// </summary>
		top_01, //star1
		top_02, //star2
		tops_count,
		/// <summary>
		/// garland_01 is 102 and garlands_count is 105, which gives 105 − 101 − 1 = 3 garlands.
		/// </summary>
		garland_01, //balls
		garland_02, //stars
		garland_03, //mix
		garlands_count,
		/// <summary>
		/// tinsel_01 is 106 and tinsels_count is 113, which gives 113 − 105 − 1 = 7 tinsels.
		/// </summary>
		tinsel_01, //frame
		tinsel_02, //visor
		tinsel_03, //x-axe
		tinsel_04, //sin/cos
		tinsel_05, //cross
		tinsel_06, //diamond
		tinsel_07, //virulator
		tinsels_count
	}

	/// <summary>
	/// The explicit values follow the order of the sentinel-closed groups in TreeDecorKind.
	/// </summary>
	public enum TreeDecorType
	{
		Toy = 0,
		Top = 1,
		Garland = 2,
		Tinsel = 3
	}
}
