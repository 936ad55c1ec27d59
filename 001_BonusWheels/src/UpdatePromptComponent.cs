/*
 * Runs UpdatePrompt.Init with the update-prompt configuration on the first server update and again
 * on every later one, reading the stored knobs each time. The config property is virtual so a
 * title can read another source.
 */
using UnityEngine;

using pririto.storage;
using pririto.data;

public class UpdatePromptComponent : AppComponent {
    public UpdatePromptComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName) {
        componentName = "UpdatePromptComponent";
    }

    /// <summary>
    /// Empty override: the base onStartApp is not called, so nothing happens at start.
    /// </summary>
    public override void onStartApp()
    {
    }

    public override void onInitialServerUpdate()
    {
        this.ShowUpdatePrompt();
    }

    public override void onServerUpdate()
    {
        this.ShowUpdatePrompt();
    }

    private void ShowUpdatePrompt()
    {
        UpdatePrompt.Init(this.UpdatePromptConfig);
    }

    public virtual JsonDictionary UpdatePromptConfig
    {
        get
        {
            return App.Storage.getKnobs().getUpdatePromptConfiguration();
        }
    }
}
