/* Stand-in for the Google Play services bridge that AndroidPlatform.cs imports ("javabridge"):
   no service is reached; each call prints one line naming itself and its arguments. The answers
   that the service sends back in a real build come through GameManager's public callbacks. */
#include <stdio.h>

static void say(const char *line, const char *arg, int score, int withScore)
{
    if (arg && withScore)
        printf("javabridge %s(%s, %d)\n", line, arg, score);
    else if (arg)
        printf("javabridge %s(%s)\n", line, arg);
    else
        printf("javabridge %s()\n", line);
    fflush(stdout);
}

void GooglePlayAuthenticate(void) { say("GooglePlayAuthenticate", 0, 0, 0); }
void GooglePlaySubmitScore(const char *board, int score) { say("GooglePlaySubmitScore", board, score, 1); }
void GooglePlayShowLeaderboard(const char *board) { say("GooglePlayShowLeaderboard", board, 0, 0); }
void GooglePlayUnlockAchievement(const char *id) { say("GooglePlayUnlockAchievement", id, 0, 0); }
void GooglePlayCheckAchievements(void) { say("GooglePlayCheckAchievements", 0, 0, 0); }

/* The player has never declined sign-in. */
int GooglePlayHasCancelled(void)
{
    say("GooglePlayHasCancelled", 0, 0, 0);
    return 0;
}
