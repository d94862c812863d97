/*
 * Builds the house scene, puts a bedside drawer in view and checks that looking prompts to open,
 * and one E press opens it, posts Drawer_Open and flips the prompt.
 */
using UnityEngine;
using Xunit;

public class InteractionTests : EngineTest
{
    [Fact]
    public void LookingAtTheDrawerPromptsAndEOpensIt()
    {
        HouseScene scene = HouseScene.Build(new Vector3(0, 1, 0));
        GameObject drawer = HouseScene.Box("Drawer", new Vector3(0, 1.6f, 2), Vector3.one);
        drawer.AddComponent<Animator>();
        drawer.AddComponent<Bedside_DeskSimple>();
        Engine.Run(2);
        Assert.Equal("Press E to open", scene.Prompt);

        Press(KeyCode.E);

        Assert.True(drawer.GetComponent<Animator>().GetBool("open"));
        Assert.Equal(new[] { "Drawer_Open" }, Posted(drawer));
        Assert.Equal("Press E to close", scene.Prompt);
    }
}
