/*
 * Supplies fixed sample data as static members: an XML avatar variation for a hireling, a JSON
 * document of avatar class definitions, two GUID strings, and writable slots for an id, a session
 * token and a class-definitions object. The string members are readonly and do not change at run
 * time. AssassinId, Token and AvatarDefinitions are ordinary static fields, so any code in the
 * assembly can overwrite them and every reader sees the same latest value. The hireling XML refers
 * by GUID to an outfit, a weapon and a face that the class-definition JSON also lists, which ties
 * the two strings together.
 */
using Assets.Scripts.Network.Model;
using AcierProtocol;

namespace Assets.Scripts.Network.Mock {
	/// <summary>
	/// Instances carry no state because every member is static, so each value exists once per
	/// application domain. Internal limits access to this assembly, and sealed blocks subclassing.
	/// </summary>
	internal sealed class MockData {
		
		/// <summary>
		/// Starts at 1 and is neither readonly nor const, unlike the GUID and data strings below.
		/// Any code in the assembly can reassign it at run time, and every later read sees that
		/// write.
		/// </summary>
		public  static int AssassinId = 1;
		
		/// <summary>
		/// Matches the GUID attribute on the root Variation element of HirelingData, including its
		/// upper-case hex. If one is changed without the other, the two no longer refer to the same
		/// variation. Being static readonly, the reference is fixed once the type is initialized.
		/// </summary>
		public static readonly string HirelingGUID = "7BC3176F-6562-31A0-9498-30F1EE2032DC";
		/// <summary>
		/// Uses the same upper-case 8-4-4-4-12 hex layout as HirelingGUID. Its value does not
		/// appear in HirelingData or AvatarClassDefinitions, so nothing in this class links it to
		/// either document.
		/// </summary>
		public static readonly string AssasssinGUID = "7AF4277F-6863-92B0-9298-30F1DED155CA";

		/// <summary>
		/// A single XML Variation element of type AvatarData+AvatarDefinition for a level 1
		/// hireling. In statValueCollection, statCollectionValue entries hold lists: an empty
		/// Character_Rules and four Character_Skills values. Each statValue holds one value: base
		/// health 90, strength and precision 25, weapon damage 23, armour rating 13, incognito 20,
		/// evasion 10 and a critical multiplier of 2.5. The detection cast offset is a vector
		/// written as x, y and z attributes (0, 1.7, 0). After the stats come the humanoid, weapon
		/// and head GUIDs, which match the Thief outfit, the shared weapon and face 0 in
		/// AvatarClassDefinitions, and then entityType HirelingCharacter.
		/// </summary>
		public static readonly string HirelingData = "<Variation type=\"Assets.Scripts.Mission.Definitions.AvatarData+AvatarDefinition\" GUID=\"7BC3176F-6562-31A0-9498-30F1EE2032DC\" name=\"BER_LVL01_HIRELING_MOCK\"><statValueCollection><statCollectionValue><statType>Character_Rules</statType></statCollectionValue><statCollectionValue><statType>Character_Skills</statType><value>Assassination_Air</value><value>Assassination_Leap</value><value>Assassination_Stealth_Fallback</value><value>Max_Health_Bonus_Hireling</value></statCollectionValue><statValue><statType>Character_DetectionCastOffset</statType><value x=\"0\" y=\"1.7\" z=\"0\" /></statValue><statValue><statType>Character_Conflict_BaseHealth</statType><value>90</value></statValue><statValue><statType>Character_Conflict_BaseStrength</statType><value>25</value></statValue><statValue><statType>Character_Conflict_BasePrecision</statType><value>25</value></statValue><statValue><statType>Character_Conflict_BaseWeaponDamage</statType><value>23</value></statValue><statValue><statType>Character_Conflict_BaseArmourRating</statType><value>13</value></statValue><statValue><statType>Player_BaseIncognito</statType><value>20</value></statValue><statValue><statType>Character_Conflict_BaseEvasion</statType><value>10</value></statValue><statValue><statType>Character_Conflict_BaseCriticalMultiplier</statType><value>2.5</value></statValue><statValue><statType>Player_Level</statType><value>1</value></statValue><statValue><statType>Entity_DisplayNameFallback</statType><value>Tommaso Veneziano</value></statValue><statValue><statType>Entity_MapIconType</statType><value>Player</value></statValue></statValueCollection><humanoidGuid>2183e8fb-3d3e-4f20-bd68-1ed2657dba9c</humanoidGuid><weaponGuid>7d63cb2a-eecd-4e8c-bf8d-cdfe658d3faf</weaponGuid><headGuid>77d5f907-1c42-41bd-a94e-283d1a274fff</headGuid><entityType>HirelingCharacter</entityType></Variation>";

		/// <summary>
		/// Static and not readonly, so it is null until some code assigns a token, and a read
		/// before that gets null. A stored SessionToken keeps the Created time from its own
		/// construction, so its expiry does not depend on when it is placed here.
		/// </summary>
		public  static SessionToken Token;
		/// <summary>
		/// A JSON document with docType AvatarClassDefinitions and version 1, built by string
		/// concatenation. It has three arrays: names holds 109 id/value pairs with ids 0 to 108,
		/// and faces holds six name/GUID entries with ids 0 to 5. Classes holds four classes with
		/// ids 1 to 4, each with a type and with outfit and weapon name/GUID pairs. Each class also
		/// has a face object whose fid and opts are face ids, and a name object whose nid is one of
		/// its own opts. Each class has four tiers, tid 1 to 4, each with a, p1 and p2 name/GUID
		/// entries; classes 2 and 4 have identical tiers.
		/// </summary>
		public static readonly string AvatarClassDefinitions = "{" +
  "\"docType\":\"AvatarClassDefinitions\"," +
  "\"version\":1," + 

  "\"names\":[" +
  "{\"id\":0,\"value\":\"Adamo Acerbi\"}," +
  "{\"id\":1,\"value\":\"Adriano Acqua\"}," +
  "{\"id\":2,\"value\":\"Agnolo Airo\"}," +
  "{\"id\":3,\"value\":\"Agostino Aldobrandi\"}," +
  "{\"id\":4,\"value\":\"Essandro Arcimboldo\"}," +
  "{\"id\":5,\"value\":\"Alessio Arongheri\"}," +
  "{\"id\":6,\"value\":\"Fonso Baldovetti\"}," +
  "{\"id\":7,\"value\":\"Chiero Barbarigo\"}," +
  "{\"id\":8,\"value\":\"Ambrogio Barberini\"}," +
  "{\"id\":9,\"value\":\"Amerigo Bellini\"}," +
  "{\"id\":10,\"value\":\"Andrea Berardi\"}," +
  "{\"id\":11,\"value\":\"Antonello Borghese\"}," +
  "{\"id\":12,\"value\":\"Antonio Borgia\"}," +
  "{\"id\":13,\"value\":\"Arnolfo Borromeo\"}," +
  "{\"id\":14,\"value\":\"Bartolo Bronzino\"}," +
  "{\"id\":15,\"value\":\"Bartolomeo Caito\"}," +
  "{\"id\":16,\"value\":\"Benvenuto Campo\"}," +
  "{\"id\":17,\"value\":\"Bernardo Carafa\"}," +
  "{\"id\":18,\"value\":\"Bertoldo Cavante\"}," +
  "{\"id\":19,\"value\":\"Borso Cellini\"}," +
  "{\"id\":20,\"value\":\"Carlo Chigi\"}," +
  "{\"id\":21,\"value\":\"Cesare Cino\"}," +
  "{\"id\":22,\"value\":\"Clemente Coiro\"}," +
  "{\"id\":23,\"value\":\"Cosimo Contarini\"}," +
  "{\"id\":24,\"value\":\"Cristiano Crivelli\"}," +
  "{\"id\":25,\"value\":\"Cristofo da Montefe\"}," +
  "{\"id\":26,\"value\":\"Daniele da Vigo\"}," +
  "{\"id\":27,\"value\":\"Demetrio Damiani\"}," +
  "{\"id\":28,\"value\":\"Domenico De Felice\"}," +
  "{\"id\":29,\"value\":\"Donato De Fiore\"}," +
  "{\"id\":30,\"value\":\"Duccio De Luca\"}," +
  "{\"id\":31,\"value\":\"Durante de' Rossi\"}," +
  "{\"id\":32,\"value\":\"Emanuele de'Barbari\"}," +
  "{\"id\":33,\"value\":\"Emilo de'Medici\"}," +
  "{\"id\":34,\"value\":\"Ercole d'Este\"}," +
  "{\"id\":35,\"value\":\"Eugenio di Fini\"}," +
  "{\"id\":36,\"value\":\"Federigo di Mercio\"}," +
  "{\"id\":37,\"value\":\"Felice Donati\"}," +
  "{\"id\":38,\"value\":\"Filippo Donato\"}," +
  "{\"id\":39,\"value\":\"Fiorentino Drago\"}," +
  "{\"id\":40,\"value\":\"Flavio Ermacora\"}," +
  "{\"id\":41,\"value\":\"Francesco Falco\"}," +
  "{\"id\":42,\"value\":\"Galeazzo Farina\"}," +
  "{\"id\":43,\"value\":\"Gasparo Farnese\"}," +
  "{\"id\":44,\"value\":\"Gentile Farro\"}," +
  "{\"id\":45,\"value\":\"Gherardo Fausti\"}," +
  "{\"id\":46,\"value\":\"Giacomo Fava\"}," +
  "{\"id\":47,\"value\":\"Francesco Favero\"}," +
  "{\"id\":48,\"value\":\"Giorgio Fernese\"}," +
  "{\"id\":49,\"value\":\"Giotto Ferrara\"}," +
  "{\"id\":50,\"value\":\"Giovanni Ferro\"}," +
  "{\"id\":51,\"value\":\"Giovenale Fontana\"}," +
  "{\"id\":52,\"value\":\"Girardus Fonte\"}," +
  "{\"id\":53,\"value\":\"Girolamo Foscari\"}," +
  "{\"id\":54,\"value\":\"Giuliano Gaspari\"}," +
  "{\"id\":55,\"value\":\"Giulio Ghiberti\"}," +
  "{\"id\":56,\"value\":\"Giuseppe Gismondi\"}," +
  "{\"id\":57,\"value\":\"Gregorio Gonzaga\"}," +
  "{\"id\":58,\"value\":\"Guarino Gritti \"}," +
  "{\"id\":59,\"value\":\"Guido Lagorio\"}," +
  "{\"id\":60,\"value\":\"Guilio Landi\"}," +
  "{\"id\":61,\"value\":\"Ivo Landolfi\"}," +
  "{\"id\":62,\"value\":\"Jacopo Lazzari\"}," +
  "{\"id\":63,\"value\":\"Leonardo Loredan\"}," +
  "{\"id\":64,\"value\":\"Leone Lupo\"}," +
  "{\"id\":65,\"value\":\"Leonello Maestri\"}," +
  "{\"id\":66,\"value\":\"Lionello Malatesta\"}," +
  "{\"id\":67,\"value\":\"Lorenzo Mantovani\"}," +
  "{\"id\":68,\"value\":\"Luca Marchetti\"}," +
  "{\"id\":69,\"value\":\"Ludovico Mattei\"}," +
  "{\"id\":70,\"value\":\"Luigi Mazza\"}," +
  "{\"id\":71,\"value\":\"Marco Milani\"}," +
  "{\"id\":72,\"value\":\"Marsilio Monigo\"}," +
  "{\"id\":73,\"value\":\"Martino Montagna\"}," +
  "{\"id\":74,\"value\":\"Masolino Montana\"}," +
  "{\"id\":75,\"value\":\"Matteo Monte\"}," +
  "{\"id\":76,\"value\":\"Michele Nazario\"}," +
  "{\"id\":77,\"value\":\"Niccolo Notario\"}," +
  "{\"id\":78,\"value\":\"Nichola Orsini\"}," +
  "{\"id\":79,\"value\":\"Nicodemo Orsini\"}," +
  "{\"id\":80,\"value\":\"Nicola Padovan\"}," +
  "{\"id\":81,\"value\":\"Orcagna Palladino\"}," +
  "{\"id\":82,\"value\":\"Ottavio Pamphili\"}," +
  "{\"id\":83,\"value\":\"Paganinus Parrino\"}," +
  "{\"id\":84,\"value\":\"Pantaleo Ravenna\"}," +
  "{\"id\":85,\"value\":\"Paolo Rinaldi\"}," +
  "{\"id\":86,\"value\":\"Petrus Rosa\"}," +
  "{\"id\":87,\"value\":\"Pierandrea Rosso\"}," +
  "{\"id\":88,\"value\":\"Piero Sacco\"}," +
  "{\"id\":89,\"value\":\"Pietro Santini\"}," +
  "{\"id\":90,\"value\":\"Prospero Sarno\"}," +
  "{\"id\":91,\"value\":\"Qurino Savoy\"}," +
  "{\"id\":92,\"value\":\"Raffaele Scarpa\"}," +
  "{\"id\":93,\"value\":\"Riccardo Sforza\"}," +
  "{\"id\":94,\"value\":\"Rido Silvestri\"}," +
  "{\"id\":95,\"value\":\"Santino Taranto\"}," +
  "{\"id\":96,\"value\":\"Sigismondo Todaro\"}," +
  "{\"id\":97,\"value\":\"Simone Uberti\"}," +
  "{\"id\":98,\"value\":\"Sirus Valenti\"}," +
  "{\"id\":99,\"value\":\"Stefano Varano\"}," +
  "{\"id\":100,\"value\":\"Taddeo Vasari \"}," +
  "{\"id\":101,\"value\":\"Tomaso Veneziano\"}," +
  "{\"id\":102,\"value\":\"Turone Ventura\"}," +
  "{\"id\":103,\"value\":\"Ugo Vico\"}," +
  "{\"id\":104,\"value\":\"Ugolino Vigo\"}," +
  "{\"id\":105,\"value\":\"Ulisse Visconti \"}," +
  "{\"id\":106,\"value\":\"Vitale Vitali\"}," +
  "{\"id\":107,\"value\":\"Vitore Zangari\"}," +
  "{\"id\":108,\"value\":\"Vittorio Zino\"}" +
  "]," +
  
  "\"faces\":[" +
  "{\"id\":0,\"name\":\"player_berserker\",\"guid\":\"77d5f907-1c42-41bd-a94e-283d1a274fff\"}," +
  "{\"id\":1,\"name\":\"player_ezio\",\"guid\":\"02e550cb-f013-42c9-b138-5350b68f6e11\"}," +
  "{\"id\":2,\"name\":\"player_shadowblade\",\"guid\":\"5bba50cd-294b-4ce4-9399-2ea68fc4e885\"}," +
  "{\"id\":3,\"name\":\"player_thief\",\"guid\":\"6c30e2a3-466c-47ec-a0d9-b188cb1061a8\"}," +
  "{\"id\":4,\"name\":\"player_trickster\",\"guid\":\"599683ea-e330-4080-81ea-805a96af7f96\"}," +
  "{\"id\":5,\"name\":\"player_trickster_B\",\"guid\":\"2ae1044d-2161-4f31-a0f4-6481c54e51a6\"}" +
  "]," +
  "\"classes\":[" +
  "{" +
  "\"id\":1," +
  "\"type\":\"Berserker\"," +
  "\"outfit\":{\"name\":\"player_class_berserker\",\"guid\":\"de4ea1c3-3976-48e9-aee4-1e48ad8cb249\"}," +
  "\"weapon\":{\"name\":\"1h_shortsword_01\",\"guid\":\"7d63cb2a-eecd-4e8c-bf8d-cdfe658d3faf\"}," +
  "\"face\":{\"fid\":0,\"opts\":[0,1,2,3,4,5]}," +
  "\"name\":{\"nid\":11,\"opts\":[6,7,8,9,10,11]}," +
  "\"tiers\":[" +
  "{" +
  "\"tid\":1," +
  "\"a\":{\"name\":\"Stunning_Strike\",\"guid\":\"4529fe08-5f96-4ff6-a1e6-9341d9045697\"}," +
  "\"p1\":{\"name\":\"Vigor\",\"guid\":\"C2CB9F55-D85A-45E2-B7DF-14E942FF8D40\"}," +
  "\"p2\":{\"name\":\"Iron_Will\",\"guid\":\"E507EAE2-754B-4ADB-B752-B6DA5763E648\"}" +
  "}," +
  "{" +
  "\"tid\":2," +
  "\"a\":{\"name\":\"Sunder\",\"guid\":\"d0ac67b9-a029-4fa6-a8cb-d2c2beddaf23\"}," +
  "\"p1\":{\"name\":\"Frenzy\",\"guid\":\"CDBC264F-D42F-4858-A13F-F0A0A5F15B61\"}," +
  "\"p2\":{\"name\":\"Pain_Killer\",\"guid\":\"0E4FFB73-CD4A-4968-BD7C-6E3BF21DAE82\"}" +
  "}," +
  "{" +
  "\"tid\":3," +
  "\"a\":{\"name\":\"Surge_of_Fury\",\"guid\":\"30ef1cda-779a-4898-8349-9c441fd481ef\"}," +
  "\"p1\":{\"name\":\"Challenge\",\"guid\":\"6DEFC7E8-05E9-41EA-AA27-337966A11B01\"}," +
  "\"p2\":{\"name\":\"Intimidation\",\"guid\":\"FBAF8218-4497-4F1C-AA8B-38BCC6179440\"}" +
  "}," +
  "{" +
  "\"tid\":4," +
  "\"a\":{\"name\":\"Splinter_Bomb\",\"guid\":\"038da38d-8901-4c5c-b8b5-2fedd463184e\"}," +
  "\"p1\":{\"name\":\"Bloody_Perseverance\",\"guid\":\"8BFBBA47-A7E9-420F-989F-B9CB2D1C8151\"}," +
  "\"p2\":{\"name\":\"Reassurance\",\"guid\":\"E530AB50-036E-45C7-8627-F6358D6AA070\"}" +
  "}" +
  "]" +
  "}," +
  "{" +
  "\"id\":2," +
  "\"type\":\"Shadow Blade\"," +
  "\"outfit\":{\"name\":\"player_class_shadowblade\",\"guid\":\"0aa60bae-8439-4e40-a687-245872ceeb7c\"}," +
  "\"face\":{\"name\":\"player_shadowblade\",\"guid\":\"5bba50cd-294b-4ce4-9399-2ea68fc4e885\"}," +
  "\"weapon\":{\"name\":\"1h_shortsword_01\",\"guid\":\"7d63cb2a-eecd-4e8c-bf8d-cdfe658d3faf\"}," +
  "\"face\":{\"fid\":1,\"opts\":[0,1,2,3,4,5]}," +
  "\"name\":{\"nid\":1,\"opts\":[1,2,3,4,5,11,12,13,14,15,16,30,31,32,33,34,35]}," +
  "\"tiers\":[" +
  "{" +
  "\"tid\":1," +
  "\"a\":{\"name\":\"Silent_Dagger\",\"guid\":\"2641ab40-cf26-4967-9a49-ac7c55e6954c\"}," +
  "\"p1\":{\"name\":\"In_the_Shadows\",\"guid\":\"0CEFBB81-7E8A-4089-AA36-CFF3AE12355F\"}," +
  "\"p2\":{\"name\":\"Breath_Taker\",\"guid\":\"E41FA29E-D6B7-4935-9376-9F82154DBA2C\"}" +
  "}," +
  "{" +
  "\"tid\":2," +
  "\"a\":{\"name\":\"Fan_of_Knives\",\"guid\":\"5f771e9d-1745-45b9-847c-ef5be0dc33da\"}," +
  "\"p1\":{\"name\":\"Traceless\",\"guid\":\"F7B54136-5F9D-4076-B38E-18BF06BADA67\"}," +
  "\"p2\":{\"name\":\"Blinding_Metal\",\"guid\":\"05D70AD8-8FAB-4D3A-B740-CC9F292A216C\"}" +
  "}," +
  "{" +
  "\"tid\":3," +
  "\"a\":{\"name\":\"Piercing_Strike\",\"guid\":\"624356e4-91b0-42b4-9b9d-5a3a5ffbbcaa\"}," +
  "\"p1\":{\"name\":\"Unfair_Advantage\",\"guid\":\"40D99263-0D4D-416F-8E9B-031B9484ABA0\"}," +
  "\"p2\":{\"name\":\"Piercing_Surprise\",\"guid\":\"50B1ECFC-BFE2-478B-A78F-3CE931CE2F90\"}" +
  "}," +
  "{" +
  "\"tid\":4," +
  "\"a\":{\"name\":\"Smoke_Bomb\",\"guid\":\"e35ab590-6617-4ef5-8354-4a91ba1bb439\"}," +
  "\"p1\":{\"name\":\"Shadow_Dancer\",\"guid\":\"735C035F-64DE-4DA3-9D4D-3DFFEE7BE556\"}," +
  "\"p2\":{\"name\":\"Heartseeker\",\"guid\":\"0A93A73E-A605-42E5-9647-FC2B8E3D9BF2\"}" +
  "}" +
  "]" +
  "}," +
  "{" +
  "\"id\":3," +
  "\"type\":\"Trickster\"," +
  "\"outfit\":{\"name\":\"player_class_trickster\",\"guid\":\"4f8b5b58-5074-4e93-a205-46088283ab16\"}," +
  "\"face\":{\"name\":\"player_trickster\",\"guid\":\"599683ea-e330-4080-81ea-805a96af7f96\"}," +
  "\"weapon\":{\"name\":\"1h_shortsword_01\",\"guid\":\"7d63cb2a-eecd-4e8c-bf8d-cdfe658d3faf\"}," +
  "\"face\":{\"fid\":2,\"opts\":[0,1,2,3,4,5]}," +
  "\"name\":{\"nid\":21,\"opts\":[21,22,23,24,25,26,17,18,19,20]}," +
  "\"tiers\":[" +
  "{" +
  "\"tid\":1," +
  "\"a\":{\"name\":\"Distraction\",\"guid\":\"3dda3f1a-1509-42b1-8433-3f7b2a555eff\"}," +
  "\"p1\":{\"name\":\"Weasel\",\"guid\":\"ddcfdb1c-04e5-4518-a447-a98dc3362dfa\"}," +
  "\"p2\":{\"name\":\"Sweet_Music\",\"guid\":\"7b63169b-c142-461c-b4f0-b2ff1d23417a\"}" +
  "}," +
  "{" +
  "\"tid\":2," +
  "\"a\":{\"name\":\"Sticky_Bomb\",\"guid\":\"6445e73d-84f5-4b0b-8986-a2af88db1330\"}," +
  "\"p1\":{\"name\":\"Sharp_Eyes\",\"guid\":\"5d06d387-fb34-4793-a136-22a47244bd1f\"}," +
  "\"p2\":{\"name\":\"Sharp_Eyes\",\"guid\":\"5d06d387-fb34-4793-a136-22a47244bd1f\"}" +
  "}," +
  "{" +
  "\"tid\":3," +
  "\"a\":{\"name\":\"Disguise\",\"guid\":\"c790b1c1-f647-4377-80eb-735b087b54cd\"}," +
  "\"p1\":{\"name\":\"Carnival\",\"guid\":\"0c9087af-3a7e-4352-941d-74078b7a2a52\"}," +
  "\"p2\":{\"name\":\"Glitch\",\"guid\":\"fb115886-494c-474a-a1bc-b5248e245105\"}" +
  "}," +
  "{" +
  "\"tid\":4," +
  "\"a\":{\"name\":\"Jack_in_the_Box\",\"guid\":\"1a78c1dd-20bb-4296-9ab9-14cfa2e6a4bf\"}," +
  "\"p1\":{\"name\":\"Cripple\",\"guid\":\"4b77c748-daf1-4d03-aa64-96ac6b8bf164\"}," +
  "\"p2\":{\"name\":\"Hasty\",\"guid\":\"5c397a9b-f91a-4f47-ba12-69e6581d6e0d\"}" +
  "}" +
  "]" +
  "}," +
  "{" +
  "\"id\":4," +
  "\"type\":\"Thief\"," +
  "\"outfit\":{\"name\":\"player_class_beginner_outfit\",\"guid\":\"2183e8fb-3d3e-4f20-bd68-1ed2657dba9c\"}," +
  "\"face\":{\"name\":\"player_thief\",\"guid\":\"6c30e2a3-466c-47ec-a0d9-b188cb1061a8\"}," +
  "\"weapon\":{\"name\":\"1h_shortsword_01\",\"guid\":\"7d63cb2a-eecd-4e8c-bf8d-cdfe658d3faf\"}," +
  "\"face\":{\"fid\":3,\"opts\":[0,1,2,3,4,5]}," +
  "\"name\":{\"nid\":33,\"opts\":[33]}," +
  "\"names\":[33]," +
  "\"tiers\":[" +
  "{" +
  "\"tid\":1," +
  "\"a\":{\"name\":\"Silent_Dagger\",\"guid\":\"2641ab40-cf26-4967-9a49-ac7c55e6954c\"}," +
  "\"p1\":{\"name\":\"In_the_Shadows\",\"guid\":\"0CEFBB81-7E8A-4089-AA36-CFF3AE12355F\"}," +
  "\"p2\":{\"name\":\"Breath_Taker\",\"guid\":\"E41FA29E-D6B7-4935-9376-9F82154DBA2C\"}" +
  "}," +
  "{" +
  "\"tid\":2," +
  "\"a\":{\"name\":\"Fan_of_Knives\",\"guid\":\"5f771e9d-1745-45b9-847c-ef5be0dc33da\"}," +
  "\"p1\":{\"name\":\"Traceless\",\"guid\":\"F7B54136-5F9D-4076-B38E-18BF06BADA67\"}," +
  "\"p2\":{\"name\":\"Blinding_Metal\",\"guid\":\"05D70AD8-8FAB-4D3A-B740-CC9F292A216C\"}" +
  "}," +
  "{" +
  "\"tid\":3," +
  "\"a\":{\"name\":\"Piercing_Strike\",\"guid\":\"624356e4-91b0-42b4-9b9d-5a3a5ffbbcaa\"}," +
  "\"p1\":{\"name\":\"Unfair_Advantage\",\"guid\":\"40D99263-0D4D-416F-8E9B-031B9484ABA0\"}," +
  "\"p2\":{\"name\":\"Piercing_Surprise\",\"guid\":\"50B1ECFC-BFE2-478B-A78F-3CE931CE2F90\"}" +
  "}," +
  "{" +
  "\"tid\":4," +
  "\"a\":{\"name\":\"Smoke_Bomb\",\"guid\":\"e35ab590-6617-4ef5-8354-4a91ba1bb439\"}," +
  "\"p1\":{\"name\":\"Shadow_Dancer\",\"guid\":\"735C035F-64DE-4DA3-9D4D-3DFFEE7BE556\"}," +
  "\"p2\":{\"name\":\"Heartseeker\",\"guid\":\"0A93A73E-A605-42E5-9647-FC2B8E3D9BF2\"}" +
  "}" +
  "]" +
  "}" +
  "]}";

		/// <summary>
		/// Static, not readonly and not initialized here, so it is null until some code assigns it.
		/// Like Token and AssassinId, it is one value shared by every reader. Its type has the same
		/// name as the docType in the JSON string above.
		/// </summary>
		public static AvatarClassDefinitions AvatarDefinitions;
	}

}
