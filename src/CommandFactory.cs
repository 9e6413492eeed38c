/*
 * Maps the numeric type in CommandData to a concrete Command, passing along its id, plus
 * page_number for PDFs.
 */
using UnityEngine;

public class CommandFactory {
    public static Command CreateCommand(CommandData commandData) {
        // A null input or an unknown type yields a NullCommand, so callers get a Command object
        // either way.
        if (commandData == null) { Debug.LogError("commandData null"); return new NullCommand(); }

        switch (commandData.type) {
            case 0:
                return new SceneHotspotCommand(commandData.id);
            case 1:
                // No id is passed; this command only carries a button index set through
                // AddHotspotButtonIndex.
                return new VideoPlayerHotspotCommand();
            case 2:
                return new WindowHotspotCommand(commandData.id);
            case 3:
                return new OpenPDFCommand(commandData.id, commandData.page_number);
            case 4:
                return new OpenButtonPageCommand(commandData.id);
            case 5:
                return new OpenVideoPageCommand(commandData.id);
            case 6:
                return new AudioHotspotCommand(commandData.id);
            default:
                Debug.LogError("Null command is created");
                return new NullCommand();
        }
    }
}
