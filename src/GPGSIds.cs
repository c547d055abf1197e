/// <summary>
/// Holds achievement and leaderboard identifier strings as compile-time constants, so callers use a
/// named field instead of repeating the literal. The achievements cover milestones for goals
/// scored, best player awards, and buying or unlocking cars, and two leaderboard ids follow them.
/// Because these are const, each value is copied into the code that references it when that code
/// compiles. Changing a value therefore takes effect only after every referencing assembly is
/// rebuilt.
/// </summary>
public static class GPGSIds
{
    public const string achievement_buy_last_car = "ACHIEVEMENT_ID_BUY_LAST_CAR";
    public const string achievement_100_best_player_award = "ACHIEVEMENT_ID_100_BEST_PLAYER_AWARD";
    public const string achievement_score_250_goals = "ACHIEVEMENT_ID_SCORE_250_GOALS";
    public const string achievement_score_1000_goals = "ACHIEVEMENT_ID_SCORE_1000_GOALS";
    public const string achievement_25_best_player_award = "ACHIEVEMENT_ID_25_BEST_PLAYER_AWARD";
    public const string achievement_score_2500_goals = "ACHIEVEMENT_ID_SCORE_2500_GOALS";
    public const string achievement_500_best_player_award = "ACHIEVEMENT_ID_500_BEST_PLAYER_AWARD";
    public const string achievement_score_100_goals = "ACHIEVEMENT_ID_SCORE_100_GOALS";
    public const string achievement_unlock_all_cars = "ACHIEVEMENT_ID_UNLOCK_ALL_CARS";
    public const string achievement_score_500_goals = "ACHIEVEMENT_ID_SCORE_500_GOALS";
    public const string achievement_score_10_goals = "ACHIEVEMENT_ID_SCORE_10_GOALS";
    public const string achievement_score_50_goals = "ACHIEVEMENT_ID_SCORE_50_GOALS";
    public const string achievement_score_25_goals = "ACHIEVEMENT_ID_SCORE_25_GOALS";
    public const string achievement_best_player_award = "ACHIEVEMENT_ID_BEST_PLAYER_AWARD";
    public const string achievement_first_goal = "ACHIEVEMENT_ID_FIRST_GOAL";
    public const string achievement_buy_a_car = "ACHIEVEMENT_ID_BUY_A_CAR";
    public const string leaderboard_best_player_awards = "LEADERBOARD_ID_BEST_PLAYER_AWARDS";
    public const string leaderboard_players_with_highest_goals = "LEADERBOARD_ID_PLAYERS_WITH_HIGHEST_GOALS";
}
