using System;

namespace DALDELIO {
  /// <summary>
  /// The settings and names the French Republican calendar classes share: the conversion algorithm
  /// in use, and the (untranslated) names of the months, days, décade days and sansculotides.
  /// </summary>
  public static class FrenchRepublicanCalendar {
    /// <summary>
    /// The algorithm used where none is given (Equinox unless set).
    /// </summary>
    public static FrenchRepublicanCalendarAlgorithm Algorithm { get; set; }

    /// <summary>
    /// The month names, indexed by FrenchRepublicanCalendarMonth.
    /// </summary>
    public static readonly string[] MonthNames = Enum.GetNames(typeof(FrenchRepublicanCalendarMonth));

    /// <summary>
    /// The names of the days of the décade, indexed by FrenchRepublicanCalendarDécadeDay.
    /// </summary>
    public static readonly string[] DécadeNames = Enum.GetNames(typeof(FrenchRepublicanCalendarDécadeDay));

    /// <summary>
    /// The names of the five (six in leap years) complementary days.
    /// </summary>
    public static readonly string[] Sansculotides = {
      "Jour de la vertu", "Jour du génie", "Jour du travail", "Jour de l'opinion", "Jour des récompenses",
      "Jour de la révolution"
    };

    /// <summary>
    /// The names of the 360 days of the twelve months, indexed by 30 * month + day - 1.
    /// </summary>
    public static readonly string[] DayNames = (
      "Raisin,Safran,Châtaigne,Colchique,Cheval,Balsamine,Carotte,Amaranthe,Panais,Cuve,Pomme de terre,Immortelle,Potiron,Réséda,Âne,Belle de nuit,Citrouille,Sarrasin,Tournesol,Pressoir,Chanvre,Pêche,Navet,Amaryllis,Bœuf,Aubergine,Piment,Tomate,Orge,Tonneau," +
      "Pomme,Céleri,Poire,Betterave,Oie,Héliotrope,Figue,Scorsonère,Alisier,Charrue,Salsifis,Mâcre,Topinambour,Endive,Dindon,Chervis,Cresson,Dentelaire,Grenade,Herse,Bacchante,Azerole,Garance,Orange,Faisan,Pistache,Macjonc,Coing,Cormier,Rouleau," +
      "Raiponce,Turneps,Chicorée,Nèfle,Cochon,Mâche,Chou-fleur,Miel,Genièvre,Pioche,Cire,Raifort,Cèdre,Sapin,Chevreuil,Ajonc,Cyprès,Lierre,Sabine,Hoyau,Érable à sucre,Bruyère,Roseau,Oseille,Grillon,Pignon,Liège,Truffe,Olive,Pelle," +
      "Tourbe,Houille,Bitume,Soufre,Chien,Lave,Terre végétale,Fumier,Salpêtre,Fléau,Granit,Argile,Ardoise,Grès,Lapin,Silex,Marne,Pierre à chaux,Marbre,Van,Pierre à plâtre,Sel,Fer,Cuivre,Chat,Étain,Plomb,Zinc,Mercure,Crible," +
      "Lauréole,Mousse,Fragon,Perce-neige,Taureau,Laurier-thym,Amadouvier,Mézéréon,Peuplier,Coignée,Ellébore,Brocoli,Laurier,Avelinier,Vache,Buis,Lichen,If,Pulmonaire,Serpette,Thlaspi,Thimelé,Chiendent,Traînasse,Lièvre,Guède,Noisetier,Cyclamen,Chélidoine,Traîneau," +
      "Tussilage,Cornouiller,Violier,Troène,Bouc,Asaret,Alaterne,Violette,Marceau,Bêche,Narcisse,Orme,Fumeterre,Vélar,Chèvre,Épinard,Doronic,Mouron,Cerfeuil,Cordeau,Mandragore,Persil,Cochléaria,Pâquerette,Thon,Pissenlit,Sylvie,Capillaire,Frêne,Plantoir," +
      "Primevère,Platane,Asperge,Tulipe,Poule,Bette,Bouleau,Jonquille,Aulne,Couvoir,Pervenche,Charme,Morille,Hêtre,Abeille,Laitue,Mélèze,Ciguë,Radis,Ruche,Gainier,Romaine,Marronnier,Roquette,Pigeon,Lilas,Anémone,Pensée,Myrtille,Greffoir," +
      "Rose,Chêne,Fougère,Aubépine,Rossignol,Ancolie,Muguet,Champignon,Hyacinthe,Râteau,Rhubarbe,Sainfoin,Bâton-d'or,Chamérops,Ver à soie,Consoude,Pimprenelle,Corbeille d'or,Arroche,Sarcloir,Statice,Fritillaire,Bourrache,Valériane,Carpe,Fusain,Civette,Buglosse,Sénevé,Houlette," +
      "Luzerne,Hémérocalle,Trèfle,Angélique,Canard,Mélisse,Fromental,Martagon,Serpolet,Faux,Fraise,Bétoine,Pois,Acacia,Caille,Œillet,Sureau,Pavot,Tilleul,Fourche,Barbeau,Camomille,Chèvrefeuille,Caille-lait,Tanche,Jasmin,Verveine,Thym,Pivoine,Chariot," +
      "Seigle,Avoine,Oignon,Véronique,Mulet,Romarin,Concombre,Échalote,Absinthe,Faucille,Coriandre,Artichaut,Girofle,Lavande,Chamois,Tabac,Groseille,Gesse,Cerise,Parc,Menthe,Cumin,Haricot,Orcanète,Pintade,Sauge,Ail,Vesce,Blé,Chalémie," +
      "Épeautre,Bouillon-blanc,Melon,Ivraie,Bélier,Prêle,Armoise,Carthame,Mûre,Arrosoir,Panic,Salicorne,Abricot,Basilic,Brebis,Guimauve,Lin,Amande,Gentiane,Écluse,Carline,Câprier,Lentille,Aunée,Loutre,Myrte,Colza,Lupin,Coton,Moulin," +
      "Prune,Millet,Lycoperdon,Escourgeon,Saumon,Tubéreuse,Sucrion,Apocyn,Réglisse,Échelle,Pastèque,Fenouil,Épine vinette,Noix,Truite,Citron,Cardère,Nerprun,Tagette,Hotte,Églantier,Noisette,Houblon,Sorgho,Écrevisse,Bigarade,Verge d'or,Maïs,Marron,Panier"
    ).Split(',');

    /// <summary>
    /// The current time of day in decimal time.
    /// </summary>
    public static FrenchRepublicanCalendarTime GetDecimalTime() {
      return new FrenchRepublicanCalendarTime(DateTime.Now);
    }
  }
}
