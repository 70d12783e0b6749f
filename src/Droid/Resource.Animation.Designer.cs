#pragma warning disable 1591

namespace ZenraVel.Droid {
    
    
    public partial class Resource {
        
        public Resource() {
        }
        
        public partial class Animation {
            
            // aapt resource value: 0x7f040000
            public const int abc_fade_in = 2130968576;

            // aapt resource value: 0x7f040001
            public const int abc_fade_out = 2130968577;

            // aapt resource value: 0x7f040002
            public const int abc_grow_fade_in_from_bottom = 2130968578;

            // aapt resource value: 0x7f040003
            public const int abc_popup_enter = 2130968579;

            // aapt resource value: 0x7f040004
            public const int abc_popup_exit = 2130968580;

            // aapt resource value: 0x7f040005
            public const int abc_shrink_fade_out_from_bottom = 2130968581;

            // aapt resource value: 0x7f040006
            public const int abc_slide_in_bottom = 2130968582;

            // aapt resource value: 0x7f040007
            public const int abc_slide_in_top = 2130968583;

            // aapt resource value: 0x7f040008
            public const int abc_slide_out_bottom = 2130968584;

            // aapt resource value: 0x7f040009
            public const int abc_slide_out_top = 2130968585;

            // aapt resource value: 0x7f04000a
            public const int abc_tooltip_enter = 2130968586;

            // aapt resource value: 0x7f04000b
            public const int abc_tooltip_exit = 2130968587;

            // aapt resource value: 0x7f04000c
            public const int design_bottom_sheet_slide_in = 2130968588;

            // aapt resource value: 0x7f04000d
            public const int design_bottom_sheet_slide_out = 2130968589;

            // aapt resource value: 0x7f04000e
            public const int design_snackbar_in = 2130968590;

            // aapt resource value: 0x7f04000f
            public const int design_snackbar_out = 2130968591;

            // aapt resource value: 0x7f040010
            public const int EnterFromLeft = 2130968592;

            // aapt resource value: 0x7f040011
            public const int EnterFromRight = 2130968593;

            // aapt resource value: 0x7f040012
            public const int ExitToLeft = 2130968594;

            // aapt resource value: 0x7f040013
            public const int ExitToRight = 2130968595;
            
            static Animation() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Animation() {
            }
        }
        
        public partial class Animator {
            
            // aapt resource value: 0x7f050000
            public const int design_appbar_state_list_animator = 2131034112;

            // aapt resource value: 0x7f050001
            public const int design_fab_hide_motion_spec = 2131034113;

            // aapt resource value: 0x7f050002
            public const int design_fab_show_motion_spec = 2131034114;

            // aapt resource value: 0x7f050003
            public const int mtrl_btn_state_list_anim = 2131034115;

            // aapt resource value: 0x7f050004
            public const int mtrl_btn_unelevated_state_list_anim = 2131034116;

            // aapt resource value: 0x7f050005
            public const int mtrl_chip_state_list_anim = 2131034117;

            // aapt resource value: 0x7f050006
            public const int mtrl_fab_hide_motion_spec = 2131034118;

            // aapt resource value: 0x7f050007
            public const int mtrl_fab_show_motion_spec = 2131034119;

            // aapt resource value: 0x7f050008
            public const int mtrl_fab_transformation_sheet_collapse_spec = 2131034120;

            // aapt resource value: 0x7f050009
            public const int mtrl_fab_transformation_sheet_expand_spec = 2131034121;
            
            static Animator() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Animator() {
            }
        }
        
        public partial class Array {
            
            // aapt resource value: 0x7f110000
            public const int document_types = 2131820544;
            
            static Array() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Array() {
            }
        }
    }
}
#pragma warning restore 1591
