<%@ Control Language="C#" Inherits="userControls_footer_bill" %>
<%-- the totals strip of a document editor: footer_bill_show([total, tax, discount, other cost, net]) fills it --%>
<script>
    function footer_bill_show(values) {
        document.querySelectorAll('.dx-footer-bill [data-total]').forEach(function (b) {
            var v = Number(values[Number(b.dataset.total)] || 0);
            b.textContent = v.toLocaleString('en-US', { maximumFractionDigits: 2 });
        });
    }
</script>
<div class="dx-footer-bill">
    <span><%= Resources.Resource.total %></span> <b data-total="0"></b>
    <span><%= Resources.Resource.tax %></span> <b data-total="1"></b>
    <span><%= Resources.Resource.discount %></span> <b data-total="2"></b>
    <span><%= Resources.Resource.other_cost %></span> <b data-total="3"></b>
    <span><%= Resources.Resource.net %></span> <b data-total="4"></b>
</div>
