/*
 * Names of the analytics events the game can report.
 */
namespace Pet {
    public enum AnalitycsEventType {
        HelixGame,
        OsuGame,
        RouletteFree,
        RouletteVideo,
        SlimeBuy
    }
}
