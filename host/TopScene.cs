// The "Top" (title) scene, built in code as the Unity editor laid it out for TopController.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class TopScene
    {
        public static void Build()
        {
            GameHost.SceneName = "Top";
            var camera = Host.Build.Node("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            // The member is passed by name as a string, so the compiler cannot check it against
            // TransparencyCaptureToFile.
            Host.Build.Set(camera.AddComponent<TransparencyCaptureToFile>(), "outputFilePath", Application.persistentDataPath);

            var canvas = Host.Build.Node("Canvas");
            canvas.AddComponent<Canvas>();
            // TopController is created before the buttons because each button gets one of its
            // methods as a click handler, and those handlers need this instance.
            var top = Host.Build.Node("TopController").AddComponent<TopController>();
            var t = canvas.transform;

            Host.Build.Image("Background", t, "bg_top");
            Host.Build.Button("StartButton", t, top.ButtonClickForStart);
            Host.Build.Button("ContinueButton", t, top.ButtonClickForContinue);
            // The sound button is kept in a variable so it can be handed to TopController once
            // everything is built.
            var sound = Host.Build.Button("SoundButton", t, top.ButtonClickForSound);
            Host.Build.Button("FinishButton", t, top.ButtonClickForFinish);
            Host.Build.Button("ReviewButton", t, top.ButtonClickForReview);
            Host.Build.Button("ShareButton", t, top.ButtonClickForShare);
            Host.Build.Button("ReportButton", t, top.ButtonClickForReport);

            // Both dialogs reuse the child names Container, OkButton and CancelButton, so any
            // lookup by name must start from the right dialog.
            var init = Host.Build.Image("InitDialog", t, null, false).gameObject;
            var initBox = Host.Build.Image("Container", init.transform).transform;
            Host.Build.Text("ConstInitLabel", initBox);
            Host.Build.Button("OkButton", initBox, top.ButtonClickForInitOk);
            Host.Build.Button("CancelButton", initBox, top.ButtonClickForInitCancel);

            var finish = Host.Build.Image("FinishDialog", t, null, false).gameObject;
            var finishBox = Host.Build.Image("Container", finish.transform).transform;
            Host.Build.Text("ConstFinishLabel", finishBox);
            Host.Build.Button("OkButton", finishBox, top.ButtonClickForFinishOk);
            Host.Build.Button("CancelButton", finishBox, top.ButtonClickForFinishCancel);

            // The curtain is built after the other canvas children, and Unity UI draws later
            // siblings on top of earlier ones.
            var curtain = Host.Build.Image("Curtain", t, "curtain");
            curtain.gameObject.AddComponent<Animation>();

            // These fields are filled last, after every object they point to exists.
            top.soundButton = sound.gameObject;
            top.initDialog = init;
            top.finishDialog = finish;
        }
    }
}
